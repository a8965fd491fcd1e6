/*
 * Builds the map selection screen from the DataCarrier. ShowStageData marks each selectable stage,
 * places shuriken for earned stars and shows or hides the bonus stages. Start then puts the ninja
 * on the current stage and scrolls the map. StageButton clicks reach SelectButton, which stores
 * the chosen prefix and number in the DataCarrier and moves the ninja there. The prefix picks one
 * of the three position arrays: any prefix other than "Stage_" or "BonusStage_" uses the challenge
 * array, and stage numbers index these arrays from one.
 */
using UnityEngine;
using CalreDor.Tutorial;
using CalreDor.Common;

namespace CalreDor.MapSelection
{
    public class MapControl : MonoBehaviour
    {
        public GameObject shurikenPrefab;
        public GameObject[] stagePosition;
	    public GameObject[] bonusStagePosition;
        public GameObject[] challengeStagePosition;
        public GameObject ninjaPrefab;
        public Material[] bonusMaterials;

        private DataCarrier dataCarrier;
        private GameObject ninja;
    
        void Start ()
        {
            Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
		
            dataCarrier = FindObjectOfType<DataCarrier> ();
            ShowStageData ();
        
            Vector3 pos;
            if (dataCarrier.stageNamePrefix == "Stage_")
                pos = stagePosition [dataCarrier.nextStageNumber - 1].transform.position;
            else if (dataCarrier.stageNamePrefix == "BonusStage_") 
                pos = bonusStagePosition [dataCarrier.nextStageNumber - 1].transform.position;
            else
                pos = challengeStagePosition [dataCarrier.nextStageNumber - 1].transform.position;
            // Lifts the ninja 0.2 units above the stage marker; SelectButton applies the same
            // offset so both placements match.
            pos.y += 0.2f;
            ninja = (GameObject)Instantiate (ninjaPrefab, pos, 
			                                 Quaternion.Euler (37.62f, 133.05f, 328.67f));
            ninja.transform.parent = transform;
        
            GameObject player = GameObject.FindGameObjectWithTag ("Player");
            // The player's local x is negated before it goes to ScrollControl, so a player at x
            // 2.5 gives -2.5.
            float deltaX = player.transform.localPosition.x * -1;
		
            GetComponent<ScrollControl> ().SetPositionX (deltaX);
        }
	
        public void SelectButton (string prefix, int stageNumber)
        {
            dataCarrier.stageNamePrefix = prefix;
            dataCarrier.nextStageNumber = stageNumber;
            Vector3 pos;
            if (dataCarrier.stageNamePrefix == "Stage_")
                pos = stagePosition [stageNumber - 1].transform.position;
            else if (dataCarrier.stageNamePrefix == "BonusStage_")
                pos = bonusStagePosition [stageNumber - 1].transform.position;
            else
                pos = challengeStagePosition [stageNumber - 1].transform.position;
            pos.y += 0.2f;
            ninja.transform.position = pos;
        }
	
        public void ShowStageData ()
        {
            bool target = true;
            // The loop walks backwards, so the last selectable stage gets the "Target" mark and
            // every earlier selectable stage gets "Clear".
            for (int i = dataCarrier.stageData.Length - 1; i >= 0; i--) {
                if (dataCarrier.stageData [i].canSelect) {
                    string prefix;
                    if (target) {
                        prefix = "Target";
                        target = false;
                    } else {
                        prefix = "Clear";
                    }
                    // Finds the mark by hierarchy path, so index 2 gives
                    // "Stage_3/map_select_mark_Target". Enabling the parent's collider makes that
                    // stage clickable.
                    GameObject stageMark = GameObject.Find ("Stage_" + (i + 1) + "/map_select_mark_" + prefix);
                    stageMark.renderer.enabled = true;
                    stageMark.transform.parent.collider.enabled = true;
                }
			
                for (int j = 0; j < dataCarrier.stageData[i].star.Length; j++) {
                    if (dataCarrier.stageData [i].star [j]) {
                        Vector3 starPosition = stagePosition [i].transform.position;
                        // Star j sits at x - 0.39 + 0.43·j and 0.72 below the stage, so three
                        // stars fall at -0.39, +0.04 and +0.47.
                        starPosition.x = starPosition.x - 0.39f + 0.43f * j;
                        starPosition.y -= 0.72f;
                        GameObject GObj = (GameObject)Instantiate (shurikenPrefab, 
			                                                       starPosition, 
			                                                       Quaternion.identity);
                        GObj.transform.parent = stagePosition [i].transform;
                        GObj.transform.localScale = new Vector3 (0.32f, 0.32f, 0.32f);
                    }
                }
            }
		
            for (int i = 0; i < dataCarrier.bonusStageData.Length; i++) {
                Renderer[] renderers = bonusStagePosition [i].GetComponentsInChildren<Renderer> ();
                Collider collider = bonusStagePosition [i].collider;
                // Bonus stages stay hidden and unclickable until main stage index 5 is selectable.
                // After that, each bonus stage shows with material 0 and a collider if it is
                // selectable, or with material 1 and no collider if not.
                if (!dataCarrier.stageData [5].canSelect) {
                    foreach (Renderer rend in renderers)
                        rend.enabled = false;
                    collider.enabled = false;
                } else {
                    if (dataCarrier.bonusStageData [i].canSelect) {
                        foreach (Renderer rend in renderers) {
                            rend.enabled = true;
                            rend.material = bonusMaterials [0];
                        }
                        collider.enabled = true;
                    } else {
                        foreach (Renderer rend in renderers) {
                            rend.enabled = true;
                            rend.material = bonusMaterials [1];
                        }
                        collider.enabled = false;
                    }
                }
            }
        }
    }
}
