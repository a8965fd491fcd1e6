/*
 * Flying enemy that stays at least distance ahead of the camera and rises whenever it is below
 * height. After shotDelay it keeps requesting the attack animation every shotInterval. The
 * animation calls Shoot, which aims a pooled bullet at the player. Escape, scheduled for
 * escapeTime, turns off shooting and pushes the enemy right.
 */
using UnityEngine;
using System.Collections;

public class FlyingEnemy : MonoBehaviour {
	public float distance = 3;
	public float height = 2.5f;
	public float upForce = 35;
	public float escapeTime = 10;
	public float escapeForce = 10;
	private bool escape = false;
	private Character character;
	private Animator animator;
	private GameObject player;
	public bool withBoss;

	IEnumerator Start () {
		character = GetComponent<Character>();
		animator = GetComponentInChildren<Animator>();
		player = GameObject.Find("Player");
		Invoke("Escape", escapeTime);

		yield return new WaitForSeconds(character.shotDelay);

		if (withBoss) {
			// With a boss present, horizontal motion and drag are removed once shooting starts.
			rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
			rigidbody2D.drag = 0;
		}
		// The loop ends after Escape clears shotEnable.
		while (character.shotEnable) {
			animator.SetBool("Attack", true);
			yield return new WaitForSeconds(character.shotInterval);
		}
	}

	void Update () {
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("attack")) {
			animator.SetBool("Attack", false);
		}

		//カメラとの距離が近すぎたら戻す
		if (transform.position.x - Camera.main.transform.position.x < distance) {
			transform.position = new Vector3(Camera.main.transform.position.x + distance, transform.position.y, transform.position.z);
		}

		//一定の高さより低ければ上昇する
		if (transform.position.y < height) {
			rigidbody2D.AddForce(Vector2.up * upForce);
		}

		if (escape) {
			rigidbody2D.AddForce(Vector2.right * escapeForce);
		}
	}

	//Flying Enemy Shot.
	public void Shoot () {  
		float dir = character.GetAim(transform.position, player.transform.position);

		GameObject shot = character.Shot(transform, new Vector3(-0.54f, -0.95f, 0));
		// The enemy's own velocity is passed along with the aim angle and speed 8.
		shot.GetComponent<Bullet>().SetVelocity(dir, 8, transform.rigidbody2D.velocity);
	}

	public void Escape() {
			escape = true;
			animator.SetBool("Escape", true);
			character.shotEnable = false;
	}
}
