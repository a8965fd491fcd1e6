/*
 * Checks its ParticleSystem every LateUpdate; once no particles are alive, it raises endHandler if
 * anything subscribed and destroys its own object.
 */
using UnityEngine;

public class ParticleControl : MonoBehaviour
{
	public delegate void EndHandler ();

	public event EndHandler endHandler;

	private ParticleSystem particle;

	void Start ()
	{
		particle = GetComponent<ParticleSystem> ();
	}

	void Update ()
	{
	}

	void LateUpdate ()
	{
		if (!particle.IsAlive ()) {
			if (endHandler != null) {
				endHandler ();
			}
			Destroy (gameObject);
		}
	}
}
