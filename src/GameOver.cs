/*
 * A game-over screen: it labels the stage the same way the clear screen does, slides the NinjaMark
 * along x from the start point toward the point progress marks on the way to the goal, and points
 * retry at the current scene.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
	public string stageNamePrefix;
	public int		stageNumber;
	public float	progress;
	public GameObject	objStageNumber;
	public GameObject	objBonusStage;
	public GameObject	retryButtonObject;
	public Collider2D	closeButtonCollider;
	public float		markMoveSeconds = 2;

	private float	delta = 0;
	private GameObject markObj;
	private float	markFrom;
	private float	markTo;

	void Start ()
	{
		if (stageNamePrefix == "Stage_") {
			objBonusStage.SetActive (false);
			objStageNumber.GetComponent<NumberControl> ().ShowNumber (stageNumber);
			if (stageNumber < 10) {
				Vector3 v = objStageNumber.transform.position;
				v.x -= 0.215f;
				objStageNumber.transform.position = v;
			}
		} else {
			objStageNumber.SetActive (false);
		}

		Vector3 start = GameObject.Find ("StartPoint").transform.position;
		Vector3 end = GameObject.Find ("GoalPoint").transform.position;
		markObj = GameObject.Find ("NinjaMark");
		markFrom = start.x;
		// progress is a fraction of the start-to-goal span, e.g. start x 0, goal x 100 and
		// progress 0.4 give a target of 40.
		markTo = start.x + (end.x - start.x) * progress;

		retryButtonObject.GetComponent<NextScene> ().sceneName = Application.loadedLevelName;
	}

	void Update ()
	{
		// Lerp clamps t at 1, so after markMoveSeconds the mark rests at markTo; delta grows after
		// the move, so the first frame draws at markFrom.
		markObj.transform.position = new Vector3 (Mathf.Lerp (markFrom, markTo, delta / markMoveSeconds), markObj.transform.position.y, markObj.transform.position.z);
		delta += Time.deltaTime;
	}
}
