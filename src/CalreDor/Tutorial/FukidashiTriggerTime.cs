/*
 * When an object on the Player layer enters the trigger, opens the bubble and shows each
 * MessageData entry for its waitSeconds, in Japanese when the system language is Japanese and in
 * English otherwise. It then hides the bubble, whose disappear callback destroys this object.
 */
using UnityEngine;
using System.Collections;

namespace CalreDor.Tutorial {
	[System.Serializable]
	public class MessageData {
		public string message_ja;
		public string message_en;
		public float waitSeconds;
	}

	public class FukidashiTriggerTime : MonoBehaviour {
		public Fukidashi fukidashi;
		public MessageData[] messageData;

		int			step;

		// Use this for initialization
		void Start () {
			step = 0;
		}
		
		private IEnumerator ShowMessage() {
			fukidashi.Appear(this.gameObject);
			while(step < messageData.Length) {
				if(Application.systemLanguage == SystemLanguage.Japanese)
					fukidashi.SetMessage(messageData[step].message_ja);
				else
					fukidashi.SetMessage(messageData[step].message_en);
				// This wait follows Time.timeScale, and the post-increment moves to the next
				// entry.
				yield return new WaitForSeconds(messageData[step++].waitSeconds);
			}
			fukidashi.Disappear();
		}
		
		private void OnTriggerEnter2D(Collider2D other) {
			string layerName = LayerMask.LayerToName(other.gameObject.layer);
			if(layerName == "Player") {
				StartCoroutine(ShowMessage());
			}
		}
		
		public void OnAppearFinish() {
			
		}
		
		public void OnDisappearFinish() {
			Destroy(this.gameObject);
		}
	}
}
