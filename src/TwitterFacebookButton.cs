/*
 * A share button. A click plays the click sound and disables both share colliders; when the clip
 * ends, the screen is captured. Twitter shares at once and re-enables both colliders. Facebook
 * spawns a FacebookWindow and hands it the colliders, text and capture so that it can re-enable
 * them on close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CalreDor.Common;

//Twitter or Facebook
public class TwitterFacebookButton : MonoBehaviour {

	public enum Type {
		Twitter,
		Facebook,
	}
	public Type buttonType;
	public GameObject facebookWindowPrefab;
	public ChallengeRunResult result;
	public string postText;
	public Collider2D anotherCollider2D;
	
	Texture2D texCaptureScreen;
	
	void Start () {

		// postText is used as a format string, with {0} taking the run distance and {1} the
		// current time.
		postText = string.Format(postText, result.distance, System.DateTime.Now);
	}

	void OnMouseDown () {

		AudioControl ac = this.GetComponent<AudioControl>();
		ac.PlayClip((int)AudioControl.Clip.ClickStart,
		            false);
	
		this.collider2D.enabled = false;
		anotherCollider2D.enabled = false;
		
		Invoke("OpenPostWindow", ac.clips[(int)AudioControl.Clip.ClickStart].length);
	}

	void OpenPostWindow() {

		StartCoroutine("CaptureScreenAndPost");
	}

	IEnumerator CaptureScreenAndPost () {
		
		// Waiting for the end of the frame lets the capture run after rendering has finished.
		yield return new WaitForEndOfFrame();
		texCaptureScreen = ScreenCapture.Capture();
		
		if(buttonType == Type.Twitter) {
			SPShareUtility.TwitterShare(postText, texCaptureScreen);
			this.collider2D.enabled = true;
			anotherCollider2D.enabled = true;
		} else {
			GameObject windowObj = Instantiate(facebookWindowPrefab) as GameObject;
			FacebookWindow facebookWindow = windowObj.GetComponent<FacebookWindow>();
			facebookWindow.twitterCollider2D = anotherCollider2D;
			facebookWindow.facebookCollider2D = this.collider2D;
			facebookWindow.postTextArea.text = postText;
			facebookWindow.texCaptureScreen = texCaptureScreen;
		}
	}
}
