using UnityEngine;

namespace CalreDor.Common {
public class LuckyCoinDisplay : MonoBehaviour {
	private DataCarrier dataCarrier;
	private NumberControl numberControl;

	// Use this for initialization
	void Start () {
		dataCarrier = FindObjectOfType<DataCarrier>();
		numberControl = GetComponentInChildren<NumberControl>();
	}
	
	// Update is called once per frame
	void Update () {
		// Reads the count every frame so changes anywhere show at once.
		numberControl.ShowNumber( dataCarrier.luckyCoin );
	}
}

}
