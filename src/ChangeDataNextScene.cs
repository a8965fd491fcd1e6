using UnityEngine;
using CalreDor.Common;

//CharacterSelection→MapSelection
public class ChangeDataNextScene : MonoBehaviour {

	public string sceneName;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Player data is stored before the scene loads.
	/// </summary>
	void OnMouseDown () {
		
		//キャラクター情報を保存
		FindObjectOfType<DataCarrier>().StoreData(DataCarrier.Category.PlayerData);

		Application.LoadLevel (sceneName);
	}
}
