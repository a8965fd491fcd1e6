/*
 * Player projectile that spins at angle degrees per second and flies at speed along a given
 * direction. On hitting Obstacles or Ground, it makes a spark and returns itself to the object
 * pool.
 */
using UnityEngine;

public class Shuriken : MonoBehaviour {
	private Character character;

	public int speed = 10;
	public int power = 1;
	public int angle = 360;

	void Start () {
		character = GetComponent<Character>();
	}
	
	public void SetVelocity( Vector2 direction ) {
		// Normalizing makes the speed independent of the direction's length; a zero vector gives
		// zero velocity.
		rigidbody2D.velocity = direction.normalized * speed;
	}

	void OnTriggerEnter2D (Collider2D other) {
		string layer = LayerMask.LayerToName( other.gameObject.layer );
		if( layer == "Obstacles" || layer == "Ground" ) {
			character.Spark( transform.position );
			ObjectPool.instance.ReleaseGameObject( gameObject );
		}
	}

	void Update () {
		transform.Rotate( Vector3.forward * Time.deltaTime * angle, Space.World );
	}
}
