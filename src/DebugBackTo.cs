/*
 * Shows a back button that pauses the game and opens a modal window with three choices: load the
 * 02_MapSelection scene, reload the current level, or cancel. Each choice closes the window.
 */
using UnityEngine;

public class DebugBackTo : MonoBehaviour {

	public GUISkin myGUISkin;
	private bool showDebugWindow;
	private Vector2 windowSize = new Vector2(400, 250);

	void OnGUI() {

		GUI.skin = myGUISkin;

		if (showDebugWindow) {

			Rect labelRect = new Rect (Screen.width / 2 - windowSize.x / 2, Screen.height / 2 - windowSize.y / 2, windowSize.x, windowSize.y);
			
			GUILayout.BeginArea (labelRect);
			GUI.ModalWindow (0, labelRect, DoMyWindow, string.Empty);
			GUILayout.EndArea ();

		} else if (GUI.Button (new Rect (Screen.width - 210, 80, 200, 60), "戻る...")) {

			showDebugWindow = true;
			// A timeScale of 0 freezes time-based play while the window is open; every branch in
			// DoMyWindow sets it back to 1.
			Time.timeScale = 0;
		}
	}
	
	private void DoMyWindow(int windowId) {
	
		GUILayout.BeginVertical ();

		if (GUILayout.Button ("Map Selection画面に戻る", GUILayout.Height(55))) {

			Application.LoadLevel("02_MapSelection");

			showDebugWindow = false;
			Time.timeScale = 1;

		} else if (GUILayout.Button ("スタート位置に戻る", GUILayout.Height(55))) {

			Application.LoadLevel(Application.loadedLevel);

			showDebugWindow = false;
			Time.timeScale = 1;

		} else if (GUILayout.Button ("キャンセル", GUILayout.Height(55))) {

			showDebugWindow = false;
			Time.timeScale = 1;
		}
		
		GUILayout.EndVertical();
	}
}
