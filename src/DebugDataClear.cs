/*
 * Matches Debug-tagged objects to the DataCarrier's debugMode at start, and draws a button, sized
 * from the screen height, that clears saved data and toggles the start_botton object off and on.
 */
using UnityEngine;
using CalreDor.Common;

public class DebugDataClear : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("Debug")) {
			obj.SetActive(FindObjectOfType<DataCarrier>().debugMode);
		}
	}
	
	//データクリア
	void OnGUI () {
		
		GUIStyle guiStyle = new GUIStyle("Button");
		// For example, a 1000-pixel-high screen gives font size 40 and a button 400 wide and 60
		// high.
		guiStyle.fontSize = Screen.height / 25;
		float width = guiStyle.fontSize * 10;
		
		if(GUI.Button(new Rect(Screen.width - width - 20, 20, width, guiStyle.fontSize * 1.5f), "保存データクリア", guiStyle)) {

			FindObjectOfType<DataCarrier>().ClearData();
			Debug.Log("保存データをクリアしました");
			
			GameObject startBtn = GameObject.Find("start_botton");
			
			//ボタンのボックスコライダーを無効・有効にする事で再び押せるようにする
			startBtn.SetActive(false);
			startBtn.SetActive(true);
		}
	}
}
