/*
 * Parallax for a single object that moves itself on both axes against the camera's travel since
 * Start: x scaled by speed / div_v and y by speed.
 */
using UnityEngine;

public class Moon : MonoBehaviour {
	private Vector3 oldcampos;
	private Vector3 oldpos;
	public float speed = 0.1f; // 移動するスピード
	public float div_v = 20; // スクロールスピードの割りあて
	void Start () {
		// スクロールの基準点を決める
		oldpos = this.transform.position;
		oldcampos = Camera.main.transform.position;
	}
	
	void Update () {
		
		
		Camera cam = Camera.main;
		
		//Y軸のスクロール
		float x = oldpos.x + (oldcampos.x - cam.transform.position.x )* speed/div_v;
		float y = oldpos.y + (oldcampos.y - cam.transform.position.y) * speed;
		
		this.transform.localPosition = new Vector3(x, y, oldpos.z);
		
	}
}
