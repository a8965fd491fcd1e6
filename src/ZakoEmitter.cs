/*
 * The first time an object named Player enters the trigger, spawns each zakoArray prefab in order
 * at this position, interval seconds apart, then destroys itself. A nonzero force is applied once
 * to each clone, and every Enemy inside takes walkSpeed and walkForce.
 */
using UnityEngine;
using System.Collections;

public class ZakoEmitter : MonoBehaviour {
		public float interval;
		public Vector2 force;
		public float walkSpeed;
		public float walkForce;

		public GameObject[] zakoArray;

		private bool emitted;

		private void OnTriggerEnter2D(Collider2D c)
		{
				// emitted keeps a second entry from starting another sequence.
				if(c.gameObject.name == "Player" && !emitted) {
						emitted = true;
						StartCoroutine(EmitAutomatic());
				}
		}

		// 自動発生で、なおかつ複数発生にも対応させるため
		public IEnumerator EmitAutomatic()
		{
				for(int i = 0; i < zakoArray.Length; ++i) {
						Emit(i);
						yield return new WaitForSeconds(interval);
				}
				Destroy(this.gameObject);
		}

		public GameObject Emit(int index)
		{
				GameObject clone = (GameObject)Instantiate(zakoArray[index], transform.position, Quaternion.identity);

				// 送り出す力が設定されているなら、付与する
				if(force != Vector2.zero) {
						clone.rigidbody2D.AddForce(force);
				}

				// 歩かせる力が設定されているなら、付与
				Enemy[] enemys = clone.GetComponentsInChildren<Enemy>();
				foreach(Enemy ec in enemys) {
						ec.walkSpeed = walkSpeed;
						ec.walkForce = walkForce;
				}

				return clone;
		}
}
