/*
 * Makes a parallax backdrop. Each frame it moves the object vertically against the camera's
 * vertical travel since Start, scaled by speed. Horizontally it scrolls the material's texture
 * instead of moving the object.
 */
using UnityEngine;

// 背景に付けるコンポーネント

public class Background : MonoBehaviour {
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
		float y = oldpos.y + (oldcampos.y - cam.transform.position.y) * speed;
		this.transform.localPosition = new Vector3(oldpos.x, y, oldpos.z);

		// タイル表示のオフセットを決める
		float x = (cam.transform.position.x - oldcampos.x) / div_v;
		Vector2 texOffset = new Vector2(x * speed, 0);
		this.renderer.material.mainTextureOffset = texOffset;
	}
}
