/*
 * Draws a box in the bottom-left corner showing the public strHp and strStageCoin strings on two
 * lines.
 */
using UnityEngine;
using System.Text;

public class DebugStatus : MonoBehaviour {

	public GUISkin myGUISkin;

	public string strHp;
	public string strStageCoin;
	
	void OnGUI () {

		GUI.skin = myGUISkin;

		StringBuilder sb = new StringBuilder();
		sb.Append("ＨＰ ：" + strHp + "\n");
		sb.Append("コイン：" + strStageCoin + "\n");

		GUI.Box(new Rect (5, Screen.height - 65, 200, 60), sb.ToString());
	}
}
