/*
 * Shows the on or off renderer to match toggle every frame. A click plays clip 0 and flips the
 * value only after the clip ends, which is when OptionWindow sees the change.
 */
using UnityEngine;

public class Toggle : MonoBehaviour {
	public bool toggle;
	public Renderer onRenderer;
	public Renderer offRenderer;

	void Update () {
		onRenderer.enabled = toggle;
		offRenderer.enabled = !toggle;
	}

	void OnMouseDown () {
		AudioControl audio = GetComponent<AudioControl>();
		audio.PlayClip( 0, false );
		Invoke( "ChangeToggle", audio.clips[0].length );
	}

	private void ChangeToggle () {
		toggle = !toggle;
	}
}
