/*
 * A collectible: when an object named "Player" enters its trigger, it plays its audio if present,
 * reports its item number to the scene's Score, spawns the disappear prefab and destroys itself.
 */
using UnityEngine;

public class BonusItemControl : MonoBehaviour
{
	public GameObject disappearPrefab;
	private int itemNumber;

	private void Start ()
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer> ();
		// The item number is the text after the last underscore in the sprite name, e.g. "item_07"
		// gives 7.
		itemNumber = int.Parse (spriteRenderer.sprite.name.Substring (spriteRenderer.sprite.name.LastIndexOf ('_') + 1));
	}

	private void OnTriggerEnter2D (Collider2D col)
	{

		if (col.gameObject.name == "Player") {

			if (audio != null) {
				audio.Play ();
			}

			FindObjectOfType<Score> ().AddItem (itemNumber);

			Instantiate (disappearPrefab, transform.position, Quaternion.identity);
			Destroy (gameObject);
		}

	}

	private void OnAnimationFinish ()
	{
		Destroy (gameObject);
	}
}
