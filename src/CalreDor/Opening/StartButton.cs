/*
 * When enabled, chooses the next scene from the stored "Activate" count, which is raised only when
 * it is already above zero. A click then plays the button sound and loads that scene.
 */
using UnityEngine;

namespace CalreDor.Opening
{
	public class StartButton : MonoBehaviour
	{
		public string nextSceneName;

		void OnEnable ()
		{
			int startCount = PlayerPrefs.GetInt ("Activate", 0);
	
			if (startCount == 0) {
				// ゲーム開始からのプレイ回数が 0 回（最初のプレイ）なら、プレゼンテーションカットへ
				nextSceneName = "01_Present";
			} else {
				// ゲーム開始からのプレイ回数が 1 回以上なら、マップ選択画面へ
				// プレイ回数を 1 インクリメント
				nextSceneName = "02_MapSelection";
				PlayerPrefs.SetInt ("Activate", ++startCount);
			}
		}
	
	
		void OnMouseDown ()
		{
			AudioControl audioControl = GetComponent<AudioControl> ();
			audioControl.PlayClip (0, false);
			// Waiting the clip's length lets the sound finish before the scene changes.
			Invoke ("ChangeScene", audioControl.clips [0].length);
		}
	
		void ChangeScene ()
		{
			Application.LoadLevel (nextSceneName);
		}
	}
}
