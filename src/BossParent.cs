/*
 * Base for bosses: it holds hp, a hit-flash material swap, and the post-explosion sequence. After
 * an explosion, that sequence stops camera homing and shooting, and 2 seconds later restarts
 * player scrolling and destroys the boss.
 */
using UnityEngine;
using System.Collections;

public abstract class BossParent : MonoBehaviour {
	public int hp;
	public int maxHp;
	public GameObject emitterPrefab;

	public Renderer bodyRenderer;
	public Material[] materials;

	/// <summary>
	/// The flash lasts 0.05 s on materials[1], followed by another 0.05 s after switching back.
	/// </summary>
	public IEnumerator ChangeMaterial() {
		bodyRenderer.material = materials[1];
		yield return new WaitForSeconds(0.05f);
		bodyRenderer.material = materials[0];
		yield return new WaitForSeconds(0.05f);
	}

	public abstract void Win();

	public void EndExplode() {
		Camera.main.GetComponent<CameraControl>().HomingFlag = false;
		GetComponent<Character>().shotEnable = false;
		Invoke("Restart", 2.0f);
	}

	void Restart() {
		FindObjectOfType<PlayerControl>().ScrollRestart();
		Destroy(gameObject);
	}
}
