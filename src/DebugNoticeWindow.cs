/*
 * While messageFlag is true, draws messageText in a box centered on screen, 40% of the screen wide
 * and a fifteenth as high; the coroutine clears the flag three seconds later.
 */
using UnityEngine;
using System.Collections;

public class DebugNoticeWindow : MonoBehaviour {

	public bool messageFlag;
	public string messageText;

	void OnGUI () {
		
		if(messageFlag) {
			StartCoroutine("ShowMessage");
		}
	}
	
	IEnumerator ShowMessage () {

		float width = (float)Screen.width * 0.4f;
		float height = Screen.height / 15;
		
		Rect labelRect = new Rect (Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, width, height);
		GUIStyle gs = new GUIStyle("box");
		gs.fontSize = (int)((float)height * 0.75f);
		GUI.Box(labelRect, messageText, gs);
		
		yield return new WaitForSeconds(3f);
		
		messageFlag = false;
	}
}
