/*
 * Clicking plays clip 0. After the clip's length, it opens the option window if it is inactive, or
 * asks it to close if it is active.
 */
using UnityEngine;

public class OptionButton : MonoBehaviour {
	public GameObject optionWindow;

	void OnMouseDown () {
		AudioControl audio = GetComponent<AudioControl>();
		audio.PlayClip( 0, false );
		
		// The open or closed state is read at click time, not when the delayed call runs.
		if( !optionWindow.activeSelf ) {
			Invoke( "OpenWindow", audio.clips[0].length );
		} else {
			Invoke( "CloseWindow", audio.clips[0].length );
		}
	}

	private void OpenWindow() {
		optionWindow.SetActive( true );
	}

	private void CloseWindow() {
		optionWindow.GetComponent<OptionWindow>().CloseWindow();
	}
}
