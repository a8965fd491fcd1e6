/*
 * On the third click, copies the character selection's skill slots into the DataCarrier and then
 * loads nextSceneName.
 */
using UnityEngine;
using CalreDor.Common;

public class ChangeDataEntrance : MonoBehaviour {
	public string nextSceneName;
	int counter;
	
	DataCarrier dataCarrier;
	CharacterSelection chrSelection;

	// Use this for initialization
	void Start () {
		
		dataCarrier = FindObjectOfType<DataCarrier>();
		chrSelection = FindObjectOfType<CharacterSelection>();
	}
	
	void OnMouseDown () {
		
		if (++counter == 3) {
			// Each slot gets its SkillIcon's type, else Locking when its Animator's Locking bool
			// is set, else None; the DataCarrier array sets the count, so CharacterSelection needs
			// at least as many slots.
			for (int i = 0; i < dataCarrier.skillSlots.Length; i++) {
				SkillIcon icon = chrSelection.skillSlots [i].GetComponentInChildren<SkillIcon> ();
				if (icon != null) {
					dataCarrier.skillSlots [i] = icon.type;
				} else if (chrSelection.skillSlots [i].GetComponent<Animator> ().GetBool ("Locking")) {
					dataCarrier.skillSlots [i] = Skill.Type.Locking;
				} else {
					dataCarrier.skillSlots [i] = Skill.Type.None;
				}
			}

			Application.LoadLevel(nextSceneName);
		}
	}
}
