/*
 * The projectile base class: SetVelocity turns an angle in degrees and a speed into a velocity and
 * adds the extra velocity v2, and a Ground-layer hit makes bullets with collisionWithGround
 * explode and return to the ObjectPool.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public bool collisionWithGround = false;
	public Character character;
	public int bulletSpeed = 10;
	public int power = 1;

	void Start ()
	{
		character = GetComponent<Character> ();
	}

	public void SetVelocity (float direction, float speed, Vector2 v2)
	{
		Vector2 v;
		// 0.017453292 is π/180, converting degrees to radians; e.g. direction 90 with speed 10
		// gives (0, 10) before v2 is added.
		v.x = Mathf.Cos (0.017453292f * direction) * speed;
		v.y = Mathf.Sin (0.017453292f * direction) * speed;
		rigidbody2D.velocity = v + v2;
	}

	void OnTriggerEnter2D (Collider2D c)
	{
		string layerName = LayerMask.LayerToName (c.gameObject.layer);

		if (layerName == "Ground") {
			if (collisionWithGround) {
				character.Explode (transform, Vector3.zero);
				ObjectPool.instance.ReleaseGameObject (gameObject);
			}		
		} 
	}
}
