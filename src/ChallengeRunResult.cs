/*
 * A challenge-run result screen: it raises the child mesh renderers to sorting order 3, fills the
 * best-record texts from this stage's DataCarrier entry, shows the new-record mark for rank 0 and
 * points retry at the current scene.
 */
using UnityEngine;

public class ChallengeRunResult : MonoBehaviour
{
	public int		stageNumber;
	public int		distance;
	public int		rank;
	public GameObject		retryButtonObject;
	public Renderer	newRecordRenderer;
	public TextMesh	currentRecordMesh;
	public TextMesh[]		bestRecordMesh;
	public string[]		rankString;

	void Start ()
	{
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer> ();
		foreach (MeshRenderer renderer in renderers) {
			renderer.sortingOrder = 3;
		}
		ShowResult ();
		retryButtonObject.GetComponent<NextScene> ().sceneName = Application.loadedLevelName;
	}

	void ShowResult ()
	{
		// stageNumber is 1-based, so stage 1 reads index 0.
		ChallengeRunData challengeRunData = FindObjectOfType<DataCarrier> ().challengeRunData [stageNumber - 1];
		for (int i = 0; i < challengeRunData.bestRecord.Length; i++) {
			bestRecordMesh [i].text = challengeRunData.bestRecord [i].ToString ("N0") + "m";
		}

		newRecordRenderer.enabled = (rank == 0);

		// A rank inside the best-record table prefixes its rankString label, and a rank at or past
		// its length shows only the distance, e.g. 1234 as "1,234m" under N0 grouping.
		currentRecordMesh.text = (rank < challengeRunData.bestRecord.Length) ? rankString [rank] : string.Empty;
		currentRecordMesh.text += distance.ToString ("N0") + "m";
	}
}
