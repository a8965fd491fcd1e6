/*
 * Calls Translate with a zero offset each frame, which leaves the position unchanged.
 */
using UnityEngine;

    
public class bg_move : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		
		transform.Translate(0, 0, 0);
	}
}
