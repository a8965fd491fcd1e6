/*
 * When an object on the Player layer enters the 2D trigger, opens the bubble with the first
 * message. Once the bubble reports its appear animation done, game time is frozen and each click
 * or space press shows the next message, with presses ignored for intervalSeconds after each one.
 * After the last message, time resumes, the bubble hides, and its disappear callback destroys this
 * object.
 */
using UnityEngine;
using System.Collections;

namespace CalreDor.Tutorial {
	public class FukidashiTriggerInput : MonoBehaviour {
		public Fukidashi fukidashi;
		public float		intervalSeconds = 0.5f;
		public string[]	messages_ja;
		public string[]	messages_en;

		int			step;
		bool		awake;

		// Use this for initialization
		void Start () {
			step = 0;
			awake = false;
		}
	
		// Update is called once per frame
		void Update () {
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
						Time.timeScale = 1.0f;
						fukidashi.Disappear();
					}
				}
			}
		}
		
		IEnumerator SlowDown() {
			awake = false;
			yield return StartCoroutine(WaitForSecondsIgnoreTimeScale(intervalSeconds));
			awake = true;
		}
		
		/// <summary>
		/// WaitForSeconds scales with Time.timeScale and would not finish while time is frozen at
		/// 0, so this polls real time every frame.
		/// </summary>
		IEnumerator WaitForSecondsIgnoreTimeScale(float pauseTime) 
		{
			var pauseFinishTime = Time.realtimeSinceStartup + pauseTime;
			while(Time.realtimeSinceStartup < pauseFinishTime) 
				yield return 0;
		}

		private void OnTriggerEnter2D(Collider2D other) {
			string layerName = LayerMask.LayerToName(other.gameObject.layer);
			if(layerName == "Player") {
				fukidashi.Appear(this.gameObject);
				if(Application.systemLanguage == SystemLanguage.Japanese)
					fukidashi.SetMessage(messages_ja[step++]);
				else
					fukidashi.SetMessage(messages_en[step++]);
			}
		}

		public void OnAppearFinish() {
			Time.timeScale = 0.0f;
			StartCoroutine("SlowDown");
		}
		
		public void OnDisappearFinish() {
			Destroy(this.gameObject);
		}
	}
}
