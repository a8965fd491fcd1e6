/*
 * button steps through three states. At 0 a button places the stage and player 3 units before the
 * Warning object, at 1 a button sets the boss's hp to 0, and at 2 nothing is shown. Walking past
 * Warning also moves 0 to 1.
 */
using UnityEngine;

public class DebugJumpToBoss : MonoBehaviour {

	int button;
	public GUISkin myGUISkin;

	Transform pTransform;
	Transform wTransform;

	void Start () {
	
		button = 0;

		try {
			pTransform = GameObject.Find("Player").transform;
			wTransform = GameObject.Find("Warning").transform;
		} catch (System.Exception ex) {
			Debug.Log(ex);
			// A missing Player or Warning throws on .transform, so no button is ever shown.
			button = 2;
		}
	}

	void Update () {
		
		if (button == 0) {
			if(pTransform.position.x > wTransform.position.x) {
				button = 1;
			}
		}
	}

	void OnGUI() {
	
		GUI.skin = myGUISkin;

		if (button == 0) {

			if (GUI.Button (new Rect (Screen.width - 210, 10, 200, 60), "ボスまで進む")) {
				
				GameObject.Find("StageController").transform.position = new Vector3(wTransform.position.x - 3, 0, 0);
				pTransform.position = new Vector3(wTransform.position.x - 3, 5, 0);

				button ++;
			}
		

		} else if (button == 1) {
			
			if (GUI.Button (new Rect (Screen.width - 210, 10, 200, 60), "ボスを倒す")) {
				
				BossParent boss = FindObjectOfType<BossParent>();
				if(boss) {
					boss.hp = 0;
					button ++;
				}
			}
		}
	}
}
