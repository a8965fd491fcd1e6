/*
 * Coin pulled by a magnet: it wakes when it enters a trigger named Magnet, then moves toward it
 * each physics step. It sleeps again on leaving the magnet and becomes Dead on touching an object
 * named Player.
 */
using UnityEngine;

public class CoinMovement : MonoBehaviour {
	public enum CoinState {
		Sleep = 0,
		Alive,
		Dead,
	};
	public CoinState state;

	private Transform magnetTransform;
	public float speed = 0.3f;

	void FixedUpdate () {
		if( state == CoinState.Alive ) {
			Vector3 dir = ( magnetTransform.position - transform.position ).normalized;
			// The step is speed world units per FixedUpdate and is not scaled by time: 0.3 at a
			// 0.02 s fixed step is 15 units per second.
			transform.position = transform.position + dir * speed;
		}
	}
	
	void OnTriggerEnter2D (Collider2D col) {
		if( state == CoinState.Sleep && col.gameObject.name == "Magnet" ) {
			state = CoinState.Alive;
			magnetTransform = col.transform;
		} else if( state == CoinState.Alive && col.gameObject.name == "Player" ) {
			state = CoinState.Dead;
			magnetTransform = null;
		}
	}

	void OnTriggerExit2D (Collider2D col) {
		if( state == CoinState.Alive && col.gameObject.name == "Magnet" ) {
			state = CoinState.Sleep;
			magnetTransform = null;
		}
	}
}
