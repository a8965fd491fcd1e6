using UnityEngine;

/// <summary>
/// The boss's life candle: the wax burns down with the current boss's hp against its maxHp.
/// </summary>
public class CandleControl : MonoBehaviour {
	public BossParent bossComp;
	public Transform wax;	// y scale 1 is a full candle

	void Update() {
		// Nothing to show before the first boss, or once the boss is destroyed.
		if(bossComp == null) {
			return;
		}
		// hp goes below 0 on the last hit, so it is cut at 0.
		Vector3 scale = wax.localScale;
		scale.y = Mathf.Max(bossComp.hp, 0) / (float)bossComp.maxHp;
		wax.localScale = scale;
	}

	/// <summary>
	/// Shows or hides the candle's renderers. The object stays active so bosses can Find it.
	/// </summary>
	public void Show(bool show) {
		foreach(Renderer rend in gameObject.GetComponentsInChildren<Renderer>()) {
			rend.enabled = show;
		}
	}
}
