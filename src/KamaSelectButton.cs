using UnityEngine;

/// <summary>
/// A kama the player can choose for the lucky slot. Choosing needs requiredCoins lucky coins,
/// which ThrowCoins spends when the bell is rung.
/// </summary>
public class KamaSelectButton : MonoBehaviour {
	public Kama.KamaColor kamaColor;
	public int requiredCoins;
	public GameObject ropeBell;

	void OnMouseDown () {
		// Refused while the player holds too few lucky coins.
		if(FindObjectOfType<DataCarrier>().luckyCoin < requiredCoins) {
			return;
		}
		// The other kamas go, so ThrowCoins finds only this one; the bell then starts the throw.
		foreach(KamaSelectButton button in FindObjectsOfType<KamaSelectButton>()) {
			if(button != this) {
				Destroy(button.gameObject);
			}
		}
		collider2D.enabled = false;
		ropeBell.SetActive(true);
	}
}
