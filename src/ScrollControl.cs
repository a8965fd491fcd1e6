/*
 * A horizontal drag-and-flick scroller. A drag inside the rectangle spanned by the BottomLeft and
 * TopRight markers moves this object by the pointer's x movement. Leaving that rectangle mid-drag,
 * or releasing inside it, applies a force from the last x movement. Update then clamps x to the
 * limits. Multi-touch is turned off at start so the mouse callbacks follow a single pointer.
 */
using UnityEngine;

public class ScrollControl : MonoBehaviour
{
	private Vector3 mouseWorldPosition;
	private Vector3 prevMousePosition;
	private Rect inputRange;									// 入力判定を行う範囲

	public float flickCoefficient = 20f;						// はじく力をタッチで動いた差に何倍するか
	public float maxDifferenceX = 200;								// 加えるはじく力の最大値
	public float maxPositionX = 5.5f;
	public float minPositionX = -5.5f;

	void Start ()
	{
		Input.multiTouchEnabled = false;

		Vector3 bl = GameObject.Find ("BottomLeft").transform.position;
		Vector3 tr = GameObject.Find ("TopRight").transform.position;
		inputRange = new Rect (bl.x, bl.y, tr.x - bl.x, tr.y - bl.y);
	}
	
	void Update ()
	{
		// Only the position is clamped and the body's velocity is left as is, so a flick can keep
		// pushing against the limit.
		if (transform.position.x > maxPositionX) {
			transform.position = new Vector3 (maxPositionX, transform.position.y, transform.position.z);
		} else if (transform.position.x < minPositionX) {
			transform.position = new Vector3 (minPositionX, transform.position.y, transform.position.z);
		}
	}

	void OnMouseDown ()
	{
		// Using minus the camera's z as the depth maps the pointer onto the z = 0 plane for a
		// camera on negative z facing forward.
		mouseWorldPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
		prevMousePosition = mouseWorldPosition;
	}

	void OnMouseDrag ()
	{
		mouseWorldPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
			// Movement needs both the last and current points inside, so a drag that re-enters the
			// area takes effect from the next frame.
			if (inputRange.Contains (prevMousePosition) && inputRange.Contains (mouseWorldPosition)) {
				Vector3 pos = transform.position;
				pos.x += (mouseWorldPosition.x - prevMousePosition.x);
				transform.position = pos;
			} else if (inputRange.Contains (prevMousePosition) && !inputRange.Contains (mouseWorldPosition)) {
				// 範囲外に出たらはじく力が働く
				AddForce ();
			}
		// Updating this every frame makes AddForce use only the most recent frame's movement.
		prevMousePosition = mouseWorldPosition;
	}

	void OnMouseUp ()
	{
		mouseWorldPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
			// OnMouseUp leaves prevMousePosition alone, so the flick uses the movement since the
			// last drag frame.
			if (inputRange.Contains (mouseWorldPosition)) {
				// 範囲内にあげたら、現在位置のままはじけなくなる
				AddForce ();
			}
	}

	void AddForce ()
	{
		float x = mouseWorldPosition.x - prevMousePosition.x;
		// The movement is clamped to ±maxDifferenceX before scaling, e.g. a 0.3-unit move gives a
		// force of 0.3 × 20 = 6 along x.
		if (Mathf.Abs (x) > maxDifferenceX) {
			x = Mathf.Sign (x) * maxDifferenceX;
		}

		rigidbody2D.AddForce (new Vector2 (x * flickCoefficient, 0));
	}

	public void SetPositionX (float positionX)
	{
		// Clamped into [minPositionX, maxPositionX], e.g. 7 becomes 5.5 with the defaults.
		positionX = Mathf.Max (minPositionX, positionX);
		positionX = Mathf.Min (maxPositionX, positionX);
		transform.position = new Vector3 (positionX, transform.position.y, transform.position.z);
	}
}
