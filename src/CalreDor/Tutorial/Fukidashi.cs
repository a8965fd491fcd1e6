/*
 * Shows a message on a TextMesh drawn on the UI sorting layer, activates and hides its parent
 * object, and passes the appear and disappear finish callbacks on to the object that called
 * Appear.
 */
using UnityEngine;

namespace CalreDor.Tutorial {
	public class Fukidashi : MonoBehaviour {
		public MeshRenderer	meshRenderer;
		public TextMesh			textMesh;
		public Animator			animator;
		public GameObject		triggerObject;

		// Use this for initialization
		void Start () {
			meshRenderer.sortingLayerName = "UI";
			meshRenderer.sortingOrder = 4;
		}
	
		// Update is called once per frame
		void Update () {
			if(animator.IsInTransition(0)) {
				// Disappear() sets this flag, and it is cleared once layer 0 starts a transition,
				// so it requests one exit rather than staying set.
				animator.SetBool("Disappear", false);
			}
		}
		
		public void SetMessage(string message) {
			textMesh.text = message;
		}

		public void Appear(GameObject triggerObject = null) {
			transform.parent.gameObject.SetActive(true);
			this.triggerObject = triggerObject;
		}

		private void OnAppearFinish() {
			if(triggerObject) {
				triggerObject.SendMessage("OnAppearFinish");
			}
		}

		public void Disappear() {
			animator.SetBool("Disappear", true);
		}

		private void OnDisappearFinish() {
			if(triggerObject) {
				triggerObject.SendMessage("OnDisappearFinish");
				triggerObject = null;
			}
			transform.parent.gameObject.SetActive(false);
		}
	}
}
