using UnityEngine;

/// <summary>
/// Shows the sushi collected on this stage in a row of slots; a hit takes away the last one.
/// </summary>
public class SushiControl : MonoBehaviour {
	public SpriteRenderer[] slots;	// 左から順に並べる
	public Sprite[] sushiSprites;	// 寿司の番号ごとの絵
	private int count;

	/// <summary>
	/// Puts sushi id into the next empty slot. With every slot filled it is not shown.
	/// </summary>
	public void AddSushi(int id) {
		if(count == slots.Length) {
			return;
		}
		slots[count].sprite = sushiSprites[id];
		slots[count].enabled = true;
		count++;
	}

	public void RemoveSushi() {
		if(count == 0) {
			return;
		}
		count--;
		slots[count].enabled = false;
	}
}
