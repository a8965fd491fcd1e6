/*
 * Spawns luckyCoins copies of the prefab at this position, one every interval seconds. Each copy
 * is pushed by a random force between min and max and parented to the emitter.
 */
using UnityEngine;
using System.Collections;
using CalreDor.Common;

public class LuckyCoinEmitter : MonoBehaviour {

	public GameObject luckyCoinPrefab;
	public int luckyCoins;
	public float interval;
	public Vector2 min;
	public Vector2 max;
	
    IEnumerator Start () {

		// Seeding from the clock gives a different force pattern on each run.
		Random.seed = (int)System.DateTime.Now.Ticks;
	
		for(int i = 0; i < luckyCoins; i++) {

			GameObject gObj = Instantiate(luckyCoinPrefab, 
			                              transform.position, 
			                              Quaternion.identity) as GameObject;
			
			float x = Random.Range (min.x, max.x);
			float y = Random.Range (min.y, max.y);

			Vector2 force = new Vector2(x, y);
			gObj.rigidbody2D.AddForce(force);
			
			gObj.transform.parent = transform;
			yield return new WaitForSeconds(interval);
			
		}
	}
}
