/*
 * At start, adds a child mesh that shows this object's 2D collider: a thin cube prefab sized to a
 * BoxCollider2D, or a flattened cylinder prefab for a CircleCollider2D. Other collider types get
 * nothing.
 */
using UnityEngine;
using CalreDor.Common;

public class VisualCollider2D : MonoBehaviour {
	
	public GameObject cubePrefab;
	public GameObject cylinderPrefab;
	
	// Use this for initialization
	void Start () {

		SetVisulaCollider();
	}

	public void SetVisulaCollider() {

		if(this.collider2D is BoxCollider2D) {
			GameObject visualBoxCollider2D = Instantiate(cubePrefab) as GameObject;
			visualBoxCollider2D.name = "VisualBoxCollider2D";
			visualBoxCollider2D.transform.parent = this.transform;
			
			BoxCollider2D collider = this.collider2D as BoxCollider2D;
			visualBoxCollider2D.transform.localPosition = new Vector3(collider.center.x, 
			                                                          collider.center.y, 
			                                                          0);
			// Local scale equals the box size, so the parent's scale stretches the child just as
			// it stretches the collider; z stays 0.01 for a thin slab.
			visualBoxCollider2D.transform.localScale =  new Vector3(collider.size.x, 
			                                                        collider.size.y, 
			                                                        0.01f);
			
		} else if(this.collider2D is CircleCollider2D) {
			
			GameObject visulaCircleCollider2D = Instantiate(cylinderPrefab) as GameObject;
			visulaCircleCollider2D.name = "VisualCircleCollider2D";
			visulaCircleCollider2D.transform.parent = this.transform;
			
			CircleCollider2D collider = this.collider2D as CircleCollider2D;
			// Only x and y of the center are used, so z is 0.
			visulaCircleCollider2D.transform.localPosition = new Vector3(collider.center.x, 
			                                                          collider.center.y);
			
			// The ratio of the parent's absolute x and y scales enlarges one of the two wide axes
			// to offset uneven scaling, and Abs keeps a flipped scale from giving a negative
			// ratio. For example, scale (2, 1) with radius 0.5 gives (1, 0.01, 2), and scale (1,
			// 3) gives (3, 0.01, 1).
			float x = Mathf.Abs(this.transform.localScale.x);
			float y = Mathf.Abs(this.transform.localScale.y);
			if(x > y) {
				visulaCircleCollider2D.transform.localScale =  new Vector3(collider.radius * 2, 
				                                                        0.01f,
				                                                        x / y * collider.radius * 2);
			} else {
				visulaCircleCollider2D.transform.localScale =  new Vector3(y / x * collider.radius * 2, 
				                                                            0.01f,
				                                                            collider.radius * 2);
			}
		}
	}
}
