/*
 * Pages a strip sideways between fixed stop positions by dragging. While the strip is not moving,
 * drags inside the input rectangle shift it by the pointer's x change. Releasing inside the
 * rectangle, or dragging out of it, calls Scroll. Scroll steps num by one if the strip travelled
 * more than threshold since the press, then eases the strip to stopPositionX[num]. Update performs
 * that easing and clamps x between the min and max bounds every frame.
 */
using UnityEngine;

namespace CalreDor.SkillProcess
{
	public class ScrollController : MonoBehaviour
	{
		// 移動できる最も右端の座標
		public float maxPositionX = 5.5f;
	
		// 移動できる最も左端の座標
		public float minPositionX = -5.5f;
	
		// 目標点を検知できるしきい値
		public float threshold = 1f;
	
		/// <summary>
		/// Holds the world x of each page; num indexes it, and Scroll keeps num within its bounds.
		/// </summary>
		public float[] stopPositionX;
	
		// 入力可能な矩形領域
		private Rect inputRange;
	
		// 前ポーリングループにおける入力座標
		private Vector3 prevMousePosition;
		private Vector3 pressPosition;
		private Vector3 mouseWorldPosition;
	
		public int num;
	
		private bool moving;
	
		/// <summary>
		/// Holds the easing factor, which Scroll resets to 0 and Update raises by three per second,
		/// so a move takes about a third of a second.
		/// </summary>
		private float count;
	
		// Use this for initialization
		void Start ()
		{
			Input.multiTouchEnabled = false;
			// 矩形の左角
			Vector3 bottomLeft = GameObject.Find ("BottomLeft").transform.position;
		
			// 対角線上の右上角
			Vector3 topRight = GameObject.Find ("TopRight").transform.position;
		
			// x, yは矩形の左角，width, heightは右上角から左角を引いて出す。
			inputRange = new Rect (bottomLeft.x, bottomLeft.y, topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
		}
	
		// Update is called once per frame
		void Update ()
		{
			if (moving) {
				// Each frame's Lerp starts from the current x, so the strip closes part of the
				// remaining gap every frame and lands on the stop once count reaches 1.
				float positionX = Mathf.Lerp (transform.position.x, stopPositionX [num], count);
				transform.position = new Vector3 (positionX, transform.position.y, transform.position.z);
				if (count < 1.0f)
					count += Time.deltaTime * 3f;
				else {
					moving = false;
					// Re-reads the pointer and the strip position when the move ends, so a drag
					// still in progress continues from here without a jump.
					mouseWorldPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
					prevMousePosition = mouseWorldPosition;
					pressPosition = transform.position;
				}
			}

			// 移動できる範囲を超えないように制御
			if (transform.position.x > maxPositionX)
				transform.position = new Vector3 (maxPositionX, transform.position.y, transform.position.z);
			else if (transform.position.x < minPositionX)
				transform.position = new Vector3 (minPositionX, transform.position.y, transform.position.z);
		}
    
		void OnMouseDown ()
		{
			if (!moving) {
				mouseWorldPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
				prevMousePosition = mouseWorldPosition;
				pressPosition = transform.position;
			}
		}
	
		// ドラッグ中に処理する
		void OnMouseDrag ()
		{
			if (!moving) {
				// マウスのワールド座標系をmousePosに代入
				mouseWorldPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));

				// マウスが範囲内にあるときのみ移動させる
				if (inputRange.Contains (prevMousePosition) && inputRange.Contains (mouseWorldPosition)) {
					Vector3 position = transform.position;
					position.x += mouseWorldPosition.x - prevMousePosition.x;
					transform.position = position;
				} else if (inputRange.Contains(prevMousePosition) && !inputRange.Contains(mouseWorldPosition)){
					Scroll();
				}
				
				prevMousePosition = mouseWorldPosition;
			}
		}
		
		void OnMouseUp ()
		{
			if (!moving) {
				if (inputRange.Contains (mouseWorldPosition)) {
					Scroll ();
				}
			}
		}
		
		void Scroll ()
		{
			// With threshold 1, a press at x 0 released at -1.5 moves num up by one; drags of 1 or
			// less keep num and just snap back.
			if (pressPosition.x - transform.position.x > threshold) {
				if (num < stopPositionX.Length - 1) {
				    num++;
                    GetComponent<AudioControl> ().PlayClip (0, true);
                }
			} else if (transform.position.x - pressPosition.x > threshold) {
				if (num > 0) {
					num--;
					GetComponent<AudioControl> ().PlayClip (0, true);
				}
			}
			moving = true;
			count = 0;
		}
	}
}
