/*
 * Keeps a single instance alive across scene loads through the static created flag, and advances
 * State by one on every level load and every SetFlag. After each load it marks all TutorialWorker
 * objects recognized and toggles them off and on so their OnEnable compares states. At End it
 * saves completion plus player, skill and item data, then destroys itself.
 */
using UnityEngine;

namespace CalreDor.Tutorial {
	public class TutorialManager : MonoBehaviour {
		static bool		created = false;
		public enum State {
			Start,
			MapSelection,
			Stage,
			Stage_Result,
			CharSelect,
			CharSelect_Skill,
			SkillProcess,
			LuckySlot_Entrance,
			LuckySlot,
			LuckySlot_NOP,
			LuckySlot_GetItem,
			SkillProcess_2,
			SkillProcess_Craft,
			CharSelect_2,
			CharSelect_Slot,
			MapSelection_2,
			End,
		}
		public 	State			state;
		public	bool			goFlag;
				TutorialWorker[]	workers;
		
		void Awake () {
			if(!created) {
				DontDestroyOnLoad(this.gameObject);
				created = true;
			} else {
				Destroy(this.gameObject);
			}
		}
		
		void Update () {
			if(goFlag) {
				// Reactivating every worker lets the one matching the new state start, while
				// mismatched ones hide again in OnEnable.
				state++;
				foreach(TutorialWorker worker in workers) {
					if(worker) {
						worker.gameObject.SetActive(true);
					}
				}
				goFlag = false;
			}
		}
		
		private void OnLevelWasLoaded(int level) {
			state++;
			if(state == State.End) {
				// チュートリアル完了の状態を保存する
				PlayerPrefs.SetInt("Activate", 1);
				DataCarrier dataCarrier = FindObjectOfType<DataCarrier>();
				dataCarrier.StoreData(
					DataCarrier.Category.PlayerData |
					DataCarrier.Category.SkillData |
					DataCarrier.Category.ItemData
				);
				Destroy(this.gameObject);
			} else {
				workers = FindObjectsOfType<TutorialWorker>();
				foreach(TutorialWorker worker in workers) {
					worker.SetRecognized();
					worker.gameObject.SetActive(false);
					worker.gameObject.SetActive(true);
				}
			}
		}
		
		public void SetFlag() {
			goFlag = true;
		}
	}
}
