/*
 * Runs one tutorial step bound to a TutorialManager.State. When enabled after the manager has
 * called SetRecognized and the states match, it disables chosen colliders, waits waitSeconds, then
 * shows messages in the bubble one per click or space press, accepting presses intervalSeconds
 * apart. When the bubble finishes hiding, it enables other colliders and shows the cursor, or
 * loads nextScene if there is no cursor. It destroys itself once the manager's state differs from
 * its own.
 */
using UnityEngine;
using System.Collections;


namespace CalreDor.Tutorial {
	public class TutorialWorker : MonoBehaviour {
		public Collider[]			disableColliders;
		public Collider2D[]			disableCollider2Ds;
		public Collider[]			enableColliders;
		public Collider2D[]			enableCollider2Ds;
		public GameObject			cursor;
		public Fukidashi			fukidashi;
		public float				waitSeconds;
		public float				intervalSeconds = 0.5f;
		public string[]				messages_ja;
		public string[]				messages_en;
		public string				nextScene;

		int							step;
		bool						awake;
		TutorialManager				manager;
		public TutorialManager.State	state;
		bool						recognized;

		private void OnEnable() {
			// Until SetRecognized runs, OnEnable and Update do nothing, so a worker enabled at
			// scene load waits for the manager's toggle.
			if(!recognized) return;

			manager = FindObjectOfType<TutorialManager>();
			if(manager.state != state) {
				this.gameObject.SetActive(false);
			} else {
				StartCoroutine(EnableCoroutine());
			}
		}
		
		IEnumerator EnableCoroutine() {
			foreach(Collider col in disableColliders) {
				col.enabled = false;
			}
			foreach(Collider2D col2D in disableCollider2Ds) {
				col2D.enabled = false;
			}

			yield return new WaitForSeconds(waitSeconds);
			step = 0;
			fukidashi.Appear(this.gameObject);
			if(Application.systemLanguage == SystemLanguage.Japanese)
				fukidashi.SetMessage(messages_ja[step++]);
			else
				fukidashi.SetMessage(messages_en[step++]);
		}

		void Update() {
			if(!recognized) return;

			if(awake) {
				if(Input.GetMouseButtonDown(0) || Input.GetKeyDown("space")) {
					if(step < messages_ja.Length) {
						if(Application.systemLanguage == SystemLanguage.Japanese)
							fukidashi.SetMessage(messages_ja[step++]);
						else
							fukidashi.SetMessage(messages_en[step++]);
						StartCoroutine("SlowDown");
					}
					else {
						awake = false;
						fukidashi.Disappear();
					}
				}
			}

			// This is checked every frame, so a SetFlag on the manager removes this worker on its
			// next Update.
			if(manager.state != state) {
				Destroy(this.gameObject);
			}
		}
		
		IEnumerator SlowDown() {
			awake = false;
			yield return new WaitForSeconds(intervalSeconds);
			awake = true;
		}

		public void OnAppearFinish() {
			StartCoroutine("SlowDown");
		}
		
		public void OnDisappearFinish() {
			foreach(Collider col in enableColliders) {
				col.enabled = true;
			}
			foreach(Collider2D col2D in enableCollider2Ds) {
				col2D.enabled = true;
			}
			if(cursor != null) {
				cursor.SetActive(true);
			} else if(nextScene != string.Empty) {
				Application.LoadLevel(nextScene);
			}
		}

		public void SetRecognized() {
			recognized = true;
		}
	}
}
