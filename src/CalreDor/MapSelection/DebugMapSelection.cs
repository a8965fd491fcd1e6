/*
 * Unlocks every regular and bonus stage held by the DataCarrier on the third click of this object,
 * refreshes the map through MapControl, and shows a centered notice box while flag is true.
 */
using UnityEngine;
using System.Collections;
using CalreDor.Common;

namespace CalreDor.MapSelection {
	public class DebugMapSelection : MonoBehaviour {
		
		int count;
		bool flag;

		void OnGUI () {
		
			if(flag) {
				StartCoroutine("ShowMessage");
			}
		}

		void OnMouseDown () {
			
			// count is never reset, so only the third click unlocks anything and later clicks do
			// nothing.
			if (++count == 3) {
				
				DataCarrier dataCarrier = FindObjectOfType<DataCarrier>();
				
				foreach(StageData data in dataCarrier.stageData) {
					data.canSelect = true;
				}
				
				foreach(StageData data in dataCarrier.bonusStageData) {
					data.canSelect = true;
				}
				FindObjectOfType<MapControl>().ShowStageData();
				flag = true;
			}
		}
		
		IEnumerator ShowMessage () {
			
			float width = (float)Screen.width * 0.75f;
			float height = Screen.height / 15;
			
			Rect labelRect = new Rect (Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, width, height);
			GUIStyle gs = new GUIStyle("box");
			gs.fontSize = (int)((float)height * 0.75f);
			GUI.Box(labelRect, "すべてのステージが選択可能になりました。", gs);
			
			yield return new WaitForSeconds(3f);
			
			flag = false;
		}
	}
}
