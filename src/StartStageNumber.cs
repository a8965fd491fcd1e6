/*
 * Shows the stage number from the scene's StageControl on the StartStageNumber/StageNumber object,
 * moving it 0.2333 units left when the number is below 10; DestroyMyself removes this object.
 */
using UnityEngine;

public class StartStageNumber : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int stageNumber = FindObjectOfType<StageControl>().stageNumber;
		GameObject stageNumberObject = GameObject.Find("StartStageNumber/StageNumber");
		if(stageNumberObject != null)
		{
			stageNumberObject.GetComponent<NumberControl>().ShowNumber(stageNumber);
			if(stageNumber < 10)
			{
				Vector3 newPosition = stageNumberObject.transform.position;
				newPosition.x -= 0.2333f;
				stageNumberObject.transform.position = newPosition;
			}
		}
	}
	
	public void DestroyMyself()
	{
		Destroy(this.gameObject);
	}
}
