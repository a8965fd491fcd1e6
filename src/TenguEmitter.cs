/*
 * When an object named Player enters the trigger, waits half a second, spawns tenguPrefab here
 * with this emitter's shot interval and hit points, then destroys the emitter.
 */
using UnityEngine;
using System.Collections;

public class TenguEmitter : MonoBehaviour {

		public GameObject tenguPrefab;
		public float shotInterval = 1.5f;
		public int hp = 300;
		public int maxHp = 300;

		private IEnumerator OnTriggerEnter2D(Collider2D col)
		{
				if(col.gameObject.name == "Player") {
						yield return new WaitForSeconds(0.5f);
						GameObject obj = (GameObject)Instantiate(tenguPrefab, transform.position, Quaternion.identity);
						obj.GetComponent<Character>().shotInterval = shotInterval;
						TenguBoss boss = obj.GetComponent<TenguBoss>();
						boss.hp = hp;
						boss.maxHp = maxHp;
						Destroy(this.gameObject);
				}
		}
}
