/*
 * Keeps reusable instances for each prefab, keyed by the prefab's instance ID. GetGameObject
 * reactivates the first inactive instance in that list or instantiates a new one under the pool,
 * and ReleaseGameObject only deactivates it. All callers reach it through the static instance
 * property.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
	/*
	
ゲームオブジェクトプールクラス
============

概要
----

* 使用予定のあるゲームオブジェクトのインスタンスを貯めていくプール
* 必要な時に（GetGameObject)、プールの中から使われていないものを見つけて活性化。使われていないものがない時はインスタンスを生成
* 不要になったゲームオブジェクトに対し（ReleaseGameObject）、ディアクティベート
		 
実際の工程
--------

* まずはプールにプレハブを追加する（AddPoolメソッドを使う）
* ゲームオブジェクトが必要になった時は、プールからインスタンスを取得する（GetGameObjectメソッドを使う）
* ゲームオブジェクトが不要になった時は、プールに解放する（ReleaseGameObjectメソッドを使う）

	 */

	/*
	
オブジェクトプールクラス(シングルトンスクリプト)
===========================

単一のオブジェクトプールを提供する。

使い方
------

* 一個ゲームオブジェクト作成してスクリプトを貼る。
* 使いたいスクリプトの先頭あたりで、「ObjectPool.instance.sampleMethod()」のように呼び出して使う。

	* sampleMethodはObjectPoolクラス内で定義したメソッド名。

動作
----

* シーンの始めにスクリプトを適用したゲームオブジェクトを一個見つけ「_instance」に保存しておく。
	
	* 以降の処理は全部「_instance」がしてくれる。

補足
----

* 二個以上ゲームオブジェクトを作成しスクリプトを適用した場合、最初に見つかったのを「_instance」に保存する。	
* スクリプトを適用したゲームオブジェクトが見つからないまま処理が始まると、処理開始時にスクリプトを適用したゲームオブジェクトを作る。
	 */
	// 他のクラスからのインスタンスstaticプロパティ
	private static ObjectPool _instance;
	// プール保持用
	private Dictionary<int, List<GameObject>> pooledGameObjects = new Dictionary<int, List<GameObject>> ();

	//Getterでスクリプトを適用したゲームオブジェクトを見つけ、_instanceに重複がないように保存
	public static ObjectPool instance {
		// Unity's null check also treats a destroyed pool as null, so after a scene change the
		// pool is searched for or created again.
		get {
			if (_instance == null) {
				_instance = (ObjectPool)FindObjectOfType (typeof(ObjectPool));
				// 以前保存したスクリプト保持用変数が空（初呼出し時はここに来る）
				if (_instance == null) {
					// スクリプトを適用したゲームオブジェクトを作る
					GameObject g = new GameObject ("ObjectPool");
					// 作ったゲームオブジェクトにスクリプトを貼る
					_instance = g.AddComponent<ObjectPool> ();
				}
			}
			return _instance;
		}
	}			
					  
	/// 指定した座標と角度でゲームオブジェクトのインスタンスを取得する
	public GameObject GetGameObject (GameObject prefab, Vector2 position, Quaternion rotation)
	{
		// プレハブよりキーを作成する
		int key = prefab.GetInstanceID ();
		// プール内にキーがあるかチェック
		if (!pooledGameObjects.ContainsKey (key)) {
			// なければ新規に追加
			pooledGameObjects.Add (key, new List<GameObject> ());
		}
		// プールからゲームオブジェクトのリストを取得
		List<GameObject> pool = pooledGameObjects [key];
		// 指定したゲームオブジェクト格納用変数宣言
		GameObject go = null;
		// リスト内のゲームオブジェクトをfor文で回す
		for (int i = 0; i < pool.Count; i++) {
			// The scan is linear and the first free instance wins, so an object released by
			// ReleaseGameObject can be handed out again right away.
			go = pool [i];
			// ゲームオブジェクトが利用中かをチェック
			if (!go.activeInHierarchy) {
				// 指定した座標と角度のゲームオブジェクトを返し、処理から抜ける
				go.transform.position = position;
				go.transform.rotation = rotation;
				// The pose is set before activation, so the object's OnEnable already sees the new
				// position and rotation.
				go.SetActive (true);
				return go;
			}
		}
		// 指定した座標と角度でゲームオブジェクトをインスタンス化する
		go = (GameObject)Instantiate (prefab, position, rotation);
		// 親をObjectPoolに変更しHierarchy中のPrefabの数を減らす
		go.transform.parent = transform;
		// プールに追加
		pool.Add (go);
		// ゲームオブジェクトを返す
		return go;
	}
	
	/// 指定したゲームオブジェクトを解放する
	public void ReleaseGameObject (GameObject go)
	{
		// 指定したゲームオブジェクトを非アクティブ化する
		go.SetActive (false);
	}
}
