/*
 * On click, disables its collider, plays the click sound and, after the clip's length, invokes the
 * method named by methodName, which forwards the post or the cancel to the parent FacebookWindow.
 */
using UnityEngine;
using CalreDor.Common;

public class FacebookWindowButton : MonoBehaviour {

	public FacebookWindow facebookWindow;
	public PostText postText;
	public string methodName;	
		
	void OnMouseDown () {

		this.collider2D.enabled = false;
		
		AudioControl ac = this.GetComponent<AudioControl>();
		ac.PlayClip((int)AudioControl.Clip.ClickStart,
		            false);
		Invoke(methodName, ac.clips[(int)AudioControl.Clip.ClickStart].length);
	}

	void OnPostButtonDown() {
		
		GetComponentInParent<FacebookWindow>().OnPostButtonDown(postText.text);
		// Before login the window stays open, so the button takes taps again.
		this.collider2D.enabled = true;
	}

	void OnCancelButtonDown() {
		
		GetComponentInParent<FacebookWindow>().OnCancelButtonDown();
	}
}
