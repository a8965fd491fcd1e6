/*
 * Keeps the camera a fixed distance ahead of the stage controller on x while HomingFlag is set. At
 * start it places LeftEnd at the left edge of the view, halfway up.
 */
using UnityEngine;

// カメラを付けたオブジェクトのコンポーネント
public class CameraControl : MonoBehaviour {
	GameObject stageController;
	public float distance;
	public bool HomingFlag = true;

	// Use this for initialization
	void Start () {
		stageController = GameObject.Find("StageController");

		// Using the negated camera z as depth lands the point on the z = 0 plane.
		Vector3 camLeftPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.5f, -transform.position.z));
		GameObject.Find("LeftEnd").transform.position = camLeftPos;
	}
	
	// Update is called once per frame
	void Update () {
		if (HomingFlag) {
			transform.position = new Vector3(
				                     stageController.transform.position.x +
				                     distance, transform.position.y, transform.position.z);
		}
	}
}
