/*
 * Holds a skill type, its description text and the position recorded at setup, which the drag code
 * uses to send the icon home. Clicking an icon opens the skill window if it is closed.
 */
using UnityEngine;

public class SkillIcon : MonoBehaviour {
	public CalreDor.Common.Skill.Type type;
	public string message;
	public GameObject skillWindow;
	
	private Vector3 originalPosition;

	void OnMouseDown () {
		if( !skillWindow.activeSelf ) {
			skillWindow.SetActive( true );
		}
	}

	public void SetOriginalPosition ( Vector3 position ) {
		originalPosition = position;
	}
	
	public Vector3 GetOriginalPosition () {
		return originalPosition;
	}
}
