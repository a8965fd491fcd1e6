/*
 * Clicking plays clip 0 and, after its length, toggles the skill collection window. During the
 * CharSelect tutorial step, the click also advances the tutorial.
 */
using UnityEngine;
using CalreDor.Tutorial;

public class SkillSlotButton : MonoBehaviour {
	public GameObject skillCollection;

	void OnMouseDown () {
		AudioControl audio = GetComponent<AudioControl>();
		audio.PlayClip( 0, false );
		Invoke( "ChangeWindow", audio.clips[0].length );

		TutorialManager manager = FindObjectOfType<TutorialManager>();
		if( manager != null && manager.state == TutorialManager.State.CharSelect ) {
			manager.SetFlag();
		}
	}

	/// <summary>
	/// The tutorial state is read again when the delayed call runs; in CharSelect_2 the window is
	/// left as it is.
	/// </summary>
	private void ChangeWindow () {
		TutorialManager manager = FindObjectOfType<TutorialManager>();
		if( manager != null && manager.state == TutorialManager.State.CharSelect_2 ) {
			return;
		}
		skillCollection.SetActive( !skillCollection.activeSelf );
	}
}
