/*
 * Chains stages endlessly: when the player enters, it destroys the previous stage, spawns a random
 * stage prefab at endPoint and hands the new stage's trigger this stage's parent, so that one is
 * destroyed in turn.
 */
using UnityEngine;

public class LoopTrigger : MonoBehaviour
{
	[HideInInspector]
	public GameObject oldStage = null;
	public GameObject[] newStagePrefabs;
	public Transform endPoint;

	void OnTriggerEnter2D (Collider2D col)
	{
		string layerName = LayerMask.LayerToName (col.gameObject.layer);

		if (layerName == "Player") {

			if (oldStage) {
				Destroy (oldStage);
			}

			// The integer Random.Range excludes its upper bound, so any index from 0 to Length-1
			// can be chosen.
			GameObject nextStagePrefab = newStagePrefabs [Random.Range (0, newStagePrefabs.Length)];
			GameObject nextStage = (GameObject)Instantiate (nextStagePrefab, endPoint.position, Quaternion.identity);
			nextStage.name = nextStagePrefab.name;								// とりあえずPrefab名にしておく
			nextStage.GetComponentInChildren<LoopTrigger> ().oldStage = transform.parent.gameObject;		// 削除のためにステージコントローラを渡す

		}

	}
}
