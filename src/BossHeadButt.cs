/*
 * Head-butt attacker whose damage is applied to the boss's shared hp. Start finds the Boss and
 * raycasts down once to fix the ground height. A coroutine then drops smoke there every
 * smokeInterval while following this object's x. If its hits bring the boss to zero, it explodes
 * with particle 1 and destroys the boss. When the explosion ends, camera homing stops, player
 * scrolling restarts and this object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class BossHeadButt : MonoBehaviour {

	private Boss boss;
	private Character character;

	public Material[] materials;

	public GameObject smokePrefab;
	public float smokeInterval;
	private float groundPosY;

	// Use this for initialization
	void Start () {
		boss = FindObjectOfType<Boss>();
		character = GetComponent<Character>();

		RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground"));
		// The ground height is measured only once, so smoke stays at that y even if the ground
		// below changes.
		groundPosY = hit.point.y;

		StartCoroutine(Smoke());
	}

	/// <summary>
	/// 煙を指定間隔で出す
	/// </summary>
	IEnumerator Smoke() {
		while (true) {
			Vector3 smokePosition = new Vector3(transform.position.x, groundPosY, -0.5f);
			Instantiate(smokePrefab, smokePosition, transform.rotation);
			yield return new WaitForSeconds(smokeInterval);
		}
	}

	/// <summary>
	/// プレイヤーの攻撃によりダメージ処理を行う
	/// </summary>
	void OnTriggerEnter2D(Collider2D c) {
		string layerName = LayerMask.LayerToName(c.gameObject.layer);
		if (layerName == "Bullet(Player)") {
			StartCoroutine(ChangeMaterial());
			boss.hp -= c.transform.GetComponent<Shuriken>().power;
			ObjectPool.instance.ReleaseGameObject(c.gameObject);

			if (boss.hp <= 0) {
				GameObject explodeObj = character.Explode(transform, new Vector3(-0.4f, -0.7f, 0), 1);
				ParticleParentControl pParent = explodeObj.GetComponent<ParticleParentControl>();
				pParent.endHandler += EndExplode;

				gameObject.SetActive(false);
				Destroy(boss.gameObject);
			} else {
				character.Spark(c.transform.position);
			}
		}
	}

	IEnumerator ChangeMaterial() {
		Renderer rend = GetComponentInChildren<Renderer>();
		// materials[1] shows for two end-of-frame waits, then materials[0] returns; both entries
		// must exist.
		rend.material = materials[1];
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		rend.material = materials[0];
	}

	public void EndExplode() {
		Camera.main.transform.GetComponent<CameraControl>().HomingFlag = false;
		boss.player.GetComponent<PlayerControl>().ScrollRestart();
		Destroy(gameObject);
	}
}
