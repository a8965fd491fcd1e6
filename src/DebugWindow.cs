/*
 * Shows a settings button that pauses the game and opens a modal window with two toggles, player
 * invincibility and collider visibility. OK writes them to PlayerHp, PlayerControl and the
 * collider camera. Both OK and Cancel close the window and set time back to 1.
 */
using UnityEngine;

public class DebugWindow : MonoBehaviour {

	bool toggleMuteki;
	bool toggleCollider;
	float standard;
	
	bool showDebugWindow;
	public GUISkin myGUISkin;
	private Vector2 windowSize = new Vector2(400, 170);
	
	GameObject visualColliderCamera;
	
	void Start () {

		visualColliderCamera = GameObject.Find("VisualCollider Camera");
		// The camera is found while it is still active and switched off right away, because
		// GameObject.Find cannot return an inactive object; this field keeps the only reference.
		visualColliderCamera.SetActive(false);
	}

	void OnGUI() {
		
		GUI.skin = myGUISkin;
		
		if (showDebugWindow) {
			
			Rect labelRect = new Rect (Screen.width / 2 - windowSize.x / 2, Screen.height / 2 - windowSize.y / 2, windowSize.x, windowSize.y);
			
			GUILayout.BeginArea (labelRect);
			GUI.ModalWindow (0, labelRect, DoMyWindow, string.Empty);
			GUILayout.EndArea ();
		
		} else if (GUI.Button (new Rect (Screen.width - 210, 150, 200, 60), "設定変更")) {

			showDebugWindow = true;

			Time.timeScale = 0;
		}
	}
	
	void DoMyWindow(int windowId) {
		
		GUILayout.BeginVertical ();

		toggleMuteki = GUILayout.Toggle (toggleMuteki, "プレイヤー無敵");
		toggleCollider = GUILayout.Toggle (toggleCollider, "コライダー可視化");
		
		GUILayout.BeginHorizontal ();

		if (GUILayout.Button ("OK")) {

			// The toggles take effect only here, so ticking them without pressing OK changes
			// nothing in play.
			FindObjectOfType<PlayerHp>().muteki = toggleMuteki;
			FindObjectOfType<PlayerControl>().muteki = toggleMuteki;
			visualColliderCamera.SetActive(toggleCollider);

			showDebugWindow = false;
			Time.timeScale = 1;

		} else if (GUILayout.Button("Cancel")) {

			// Cancel restores the toggles from PlayerHp's current value and the collider camera.
			toggleMuteki = FindObjectOfType<PlayerHp>().muteki;
			toggleCollider = visualColliderCamera.activeSelf;

			showDebugWindow = false;
			Time.timeScale = 1;
		}
		
		GUILayout.EndHorizontal ();
		
		GUILayout.EndVertical();
	}
}
