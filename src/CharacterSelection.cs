/*
 * Sets up the skill screen from the saved data in DataCarrier. It unlocks the icons of collected
 * skills, opens every slot that is not Locking, and moves each icon whose skill sits in a slot
 * onto that slot as its child. Original icon positions are recorded first, so
 * SkillCollectionWindow can send icons back later. The skill window starts open only during the
 * CharSelect_2 tutorial step.
 */
using UnityEngine;
using CalreDor.Tutorial;

public class CharacterSelection : MonoBehaviour {
	public GameObject skillWindow;
	public SkillIcon[] skillIcons;
	public GameObject[] skillSlots;
	public Transform[] collectionSlots;

	public Material defaultMaterial;

	private DataCarrier dataCarrier;

	// Use this for initialization
	void Start () {
		Input.multiTouchEnabled = false;
		dataCarrier = FindObjectOfType<DataCarrier>();
		foreach( SkillIcon icon in skillIcons ) {
			// Recorded before slot placement moves any icon, so the stored position is always the
			// icon's place in the collection.
			icon.SetOriginalPosition( icon.transform.position );
		}

		for( int i = 0; i < dataCarrier.skillCollection.Length; i++ ) {
			if( dataCarrier.skillCollection[i] != CalreDor.Common.Skill.Type.None ) {
				foreach( SkillIcon icon in skillIcons ) {
					if( icon.type == dataCarrier.skillCollection[i] ) {
						icon.renderer.material = defaultMaterial;
						icon.collider.enabled = true;
					}
				}
			}
		}

		// skillSlots is indexed with the same i as dataCarrier.skillSlots, so it needs at least as
		// many entries.
		for( int i = 0; i < dataCarrier.skillSlots.Length; i++ ) {
			if( dataCarrier.skillSlots[i] != CalreDor.Common.Skill.Type.Locking ) {
				skillSlots[i].layer = LayerMask.NameToLayer( "SkillSlotEmpty" );
				skillSlots[i].GetComponent<Animator>().SetBool( "Locking", false );
				skillSlots[i].collider.enabled = true;
			}
			// A slot holding a skill also passes the first check, so its layer is first set to
			// SkillSlotEmpty and then overwritten with SkillSlotFilled here.
			if( dataCarrier.skillSlots[i] != CalreDor.Common.Skill.Type.Locking &&
			    dataCarrier.skillSlots[i] != CalreDor.Common.Skill.Type.None ) {
				skillSlots[i].layer = LayerMask.NameToLayer( "SkillSlotFilled" );
				foreach( SkillIcon icon in skillIcons ) {
					if( icon.type == dataCarrier.skillSlots[i] ) {
						icon.transform.position = skillSlots[i].transform.position;
						icon.transform.parent = skillSlots[i].transform;
					}
				}
			}
		}
	
		TutorialManager manager = FindObjectOfType<TutorialManager>();
		if( manager && manager.state == TutorialManager.State.CharSelect_2 ) {
			skillWindow.SetActive( true );
		} else {
			skillWindow.SetActive( false );
		}
	}
}
