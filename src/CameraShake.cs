/*
 * Shakes the object vertically around the position captured by Shake. The amplitude shrinks
 * linearly to zero over shakeTime, and the object is then put back.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	private float shakeTime = 0;	// 何秒間振動するか
	private float maxRange = 0;		// 両振幅の最大距離
	private float lifeTime = 0;		// 現在振動してからの積算時間
	private Vector3 savePosition;

	// Update is called once per frame
	void Update () {
		if (lifeTime > 0) {
			// With shakeTime 0.5 and maxRange 0.6, at lifeTime 0.25 the range is 0.3, so y jitters
			// within 0.3 of the saved height.
			float range = maxRange * (lifeTime / shakeTime);
			float y = Random.Range(savePosition.y - range, savePosition.y + range);
			transform.position = new Vector3(transform.position.x, y, transform.position.z);
			lifeTime -= Time.deltaTime;
		} else if (lifeTime < 0) {
			transform.position = savePosition;
			lifeTime = 0;
		}
	}

	public void Shake(float shakeTime, float maxRange) {
		this.shakeTime = shakeTime;
		this.maxRange = maxRange;
		this.savePosition = transform.position;
		this.lifeTime = shakeTime;
	}
}
