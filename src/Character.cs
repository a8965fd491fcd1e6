/*
 * Shared helpers for every character: pooled bullets, sparks, smoke, explosions and aim angles.
 * Effect particles are drawn by a separate camera. Their positions are converted from the main
 * camera's world space to screen space, pushed deeper by the prefab's sizeAdjustment, and
 * converted back through the effect camera. Both cameras are looked up by name in Start, so the
 * effect helpers need Start to have run first.
 */
using UnityEngine;

// 全キャラクター共通部分のコンポーネント

public class Character : MonoBehaviour {
	public bool shotEnable;
	public float shotDelay;
	public float shotInterval;
	public GameObject bullet; // 弾プレハブ
	public GameObject spark; // 衝撃時のパーティクル
	public GameObject smoke; // 背景に出る煙
	public GameObject[] explode; // 爆発時のパーティクル
	protected Camera mainCamera;
	protected Camera effectCamera;

	/// <summary>
	/// 弾発射に必要な情報を受けて弾を生成する
	/// </summary>
	/// <returns>弾プレハブのインスタンス</returns>
	/// <param name="origin">Origin.</param>
	/// <param name="adjust">Adjust.</param>
	public GameObject Shot(Transform origin, Vector3 adjust) { 

		// Despite its name, this is the spawn position: the origin plus the adjust offset.
		Vector3 eulerAngle = new Vector3(origin.position.x + adjust.x, origin.position.y + adjust.y, origin.position.z + adjust.z);

		return ObjectPool.instance.GetGameObject(bullet, eulerAngle, origin.rotation);
	}

	/// <summary>
	/// 物体の衝突に置いて必要な座標を受けて火花を散らせる
	/// </summary>
	/// <param name="position">Position.</param>
	public void Spark(Vector3 position) {
		float sizeAdjustment = spark.GetComponent<ParticleParentControl>().sizeAdjustment;
		Vector3 effectPos = GetEffectPosition(position, sizeAdjustment);
		Instantiate(spark, effectPos, Quaternion.identity);
	}

	/// <summary>
	/// 煙を出すオブジェクトを生成する
	/// </summary>
	/// <param name="position">煙を出す座標</param>
	/// <param name="rotation">煙を出す回転軸</param>
	public void Smoke(Vector3 position, Quaternion rotation)
	{
		Instantiate (smoke, position, rotation);
	}

	/// <summary>
	/// 爆発時のオブジェクトを生成する
	/// </summary>
	/// <returns>爆発オブジェクトのインスタンス</returns>
	/// <param name="origin">爆発の基準となるTransform</param>
	/// <param name="pos">基準座標からの補正値</param>
	/// <param name="num">パーティクルの番号</param>
	public GameObject Explode(Transform origin, Vector3 pos, int num = 0)
	{
		GameObject explodeObj;
		// Only prefabs on the Effect layer use the offset and the effect-camera conversion; others
		// spawn at the origin and ignore pos.
		if (explode[num].layer == LayerMask.NameToLayer ("Effect")) {
			float sizeAdjustment = explode [num].GetComponent<ParticleParentControl>().sizeAdjustment;
			Vector3 effPos = new Vector3(origin.position.x + pos.x, origin.position.y + pos.y, origin.position.z + pos.z);
			Vector3 effectPos = GetEffectPosition(effPos, sizeAdjustment);
			explodeObj = Instantiate (explode [num], effectPos, Quaternion.identity) as GameObject;
		} else {
			explodeObj = Instantiate (explode [num], origin.position, Quaternion.identity) as GameObject;
		}
		return explodeObj;
	}

	/// <summary>
	/// パーティクルの描画専用カメラに必要な座標を算出する
	/// </summary>
	/// <returns>通常カメラ座標からパーティクル描画専用カメラ座標に変換した座標</returns>
	/// <param name="position">座標</param>
	/// <param name="sizeAdjustment">パーティクルサイズの基本値に加算する値</param>
	protected Vector3 GetEffectPosition(Vector3 position, float sizeAdjustment) {
		Vector3 screenCoordinate = mainCamera.WorldToScreenPoint(position);
		// Adding to the screen depth keeps the same screen point but places the particle farther
		// from the effect camera.
		screenCoordinate.z += sizeAdjustment;
		return effectCamera.ScreenToWorldPoint(screenCoordinate);
	}

	/// <summary>
	/// 狙う方向を算出する
	/// </summary>
	/// <returns>p1からp2に伸びた線が作る角度</returns>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	public float GetAim(Vector2 p1, Vector2 p2) {
		// Returns degrees from -180 to 180: from (0,0) to (-1,0) gives 180, and to (0,1) gives 90.
		return Mathf.Atan2(p2.y - p1.y, p2.x - p1.x) * Mathf.Rad2Deg;
	}

	void Start() {
		mainCamera = GameObject.Find ("Main Camera").GetComponent<Camera> ();
		effectCamera = GameObject.Find ("Effect Camera").GetComponent<Camera> ();
	}
}
