/*
 * Once this object has no children left, it raises endHandler if anything subscribed and destroys
 * itself.
 */
using UnityEngine;

public class ParticleParentControl : MonoBehaviour {
	public delegate void EndHandler();
	public event EndHandler endHandler;
	public float sizeAdjustment;

	void LateUpdate () {
		if(transform.childCount==0){
			if (endHandler != null) {
				endHandler ();
			}
			Destroy(gameObject);
		}
	}
}
