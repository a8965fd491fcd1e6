using UnityEngine;
using System.Collections;

/// <summary>
/// Fills in the result screen's stage number and score, reveals the earned stars one at a time and
/// points the NextScene button at the following stage.
/// </summary>
public class ResultNext : MonoBehaviour
{
	public int stageNumber;
	public int score;
	public int star;
	public GUIText stageNumberGUI;
	public GUIText scoreGUI;
	public NextScene nextScene;
	public GameObject starPrefab;

	void Start ()
	{
		stageNumberGUI.text = stageNumber.ToString ();
		// Scores of 1000 or more use "N0", which adds group separators.
		if (score < 1000)
			scoreGUI.text = score.ToString ();
		else
			scoreGUI.text = score.ToString ("N0");
		StartCoroutine (DrawStar (star));

		nextScene.sceneName = "Stage_" + (++stageNumber);
	}

	IEnumerator DrawStar (int rank)
	{
		yield return new WaitForSeconds (1.5f);

		for (int i = 0; i < rank; i++) {
			// The first star appears after 1.5 seconds and each later one half a second apart,
			// with the first three at x -1.5, 0 and 1.5.
			Vector3 pos = new Vector3 (-1.5f + 1.5f * i, -0.4f, -0.5f);
			GameObject gObj = (GameObject)Instantiate (starPrefab, pos, Quaternion.identity);
			gObj.transform.parent = transform;
			yield return new WaitForSeconds (0.5f);
		}
	}
}
