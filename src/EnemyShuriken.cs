/*
 * A spinning enemy projectile: it moves along the given direction at bulletSpeed, rotates angle
 * degrees per second, and on hitting Obstacles or Ground it sparks and returns to the pool.
 */
using UnityEngine;

public class EnemyShuriken : Bullet
{
	public int angle = 360;

	public void SetVelocity (Vector2 direction)
	{
		rigidbody2D.velocity = direction.normalized * bulletSpeed;
	}

	void Update ()
	{
		transform.Rotate (Vector3.forward * Time.deltaTime * angle, Space.World);
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		string layerName = LayerMask.LayerToName (other.gameObject.layer);
		if (layerName == "Obstacles" || layerName == "Ground") {

			// 地面と障害物でスパーク発生
			character.Spark (transform.position);
			ObjectPool.instance.ReleaseGameObject (gameObject);

		}
	}
}
