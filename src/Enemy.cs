/*
 * Ground enemy that walks by pushing itself until it reaches a speed limit. Player shurikens
 * reduce its hp, and it explodes at zero. Touching Obstacles or PlayerAttack destroys it at once.
 */
using UnityEngine;

//敵機コンポーネント

public class Enemy : MonoBehaviour {
	public int hp = 20;
	public float walkSpeed;
	public float walkForce;
	private Character character;

	// Use this for initialization
	void Start () {
		character = GetComponent<Character>();
	}

	// Update is called once per frame
	void Update () {
		//上限速度を上回っていなければ動く向きに力を加える
		if (walkSpeed > 0 && rigidbody2D.velocity.x < walkSpeed || walkSpeed < 0 && walkSpeed < rigidbody2D.velocity.x) {
			rigidbody2D.AddForce(new Vector2(walkForce, 0));
		}
	}

	/// <summary>
	/// プレイヤーの攻撃により爆発してパーティクル生成、オブジェクトの削除を行う
	/// </summary>
	/// <param name="c">Colliderオブジェクト</param>
	void OnTriggerEnter2D(Collider2D c) {
		string layerName = LayerMask.LayerToName(c.gameObject.layer);
		if (layerName == "Bullet(Player)") {
			hp -= c.transform.GetComponent<Shuriken>().power;
			// The shuriken returns to the pool on every hit, fatal or not.
			ObjectPool.instance.ReleaseGameObject(c.gameObject);

			if (hp <= 0) {
				character.Explode(transform, Vector3.zero);
				Destroy(gameObject);
			} else {
				character.Spark(c.transform.position);
			}
		} else if (layerName == "Obstacles" || layerName == "PlayerAttack") {
			character.Explode(transform, Vector3.zero);
			Destroy(gameObject);
		}
	}
}
