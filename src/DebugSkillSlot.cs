/*
 * Three clicks, each within a second of the last, fill the DataCarrier's skill collection with
 * eight skills and the four skill slots with the first four. They then save the skill data and
 * reload the current scene.
 */
using UnityEngine;
using CalreDor.Common;

public class DebugSkillSlot : MonoBehaviour {
	
	int counter;
	float timeCounter;
	DataCarrier dataCarrier;
	
	void Start () {

		counter = 0;
		timeCounter = 0;
		dataCarrier = FindObjectOfType<DataCarrier>();
	}
	
	void Update () {

		timeCounter += Time.deltaTime;
		// The count drops to zero after a second with no click, so slow clicks never reach three.
		if(timeCounter > 1) {
			counter = 0;
			timeCounter = 0;
		}
	}
	
	void OnMouseDown () {

		timeCounter = 0;
		
		if(++counter == 3) {

			dataCarrier.skillCollection[0] = Skill.Type.SpeedShot;
			dataCarrier.skillCollection[1] = Skill.Type.TwoStepJump;
			dataCarrier.skillCollection[2] = Skill.Type.Musasabi;
			dataCarrier.skillCollection[3] = Skill.Type.ThreeWayShot;
			dataCarrier.skillCollection[4] = Skill.Type.Migawari;
			dataCarrier.skillCollection[5] = Skill.Type.Bunshin;
			dataCarrier.skillCollection[6] = Skill.Type.Magnet;
			dataCarrier.skillCollection[7] = Skill.Type.SpeedUp;
			
			dataCarrier.skillSlots[0] = Skill.Type.SpeedShot;
			dataCarrier.skillSlots[1] = Skill.Type.TwoStepJump;
			dataCarrier.skillSlots[2] = Skill.Type.Musasabi;
			dataCarrier.skillSlots[3] = Skill.Type.ThreeWayShot;
			
			dataCarrier.StoreData(DataCarrier.Category.SkillData);

			//CharacterSelection読み直し
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
}
