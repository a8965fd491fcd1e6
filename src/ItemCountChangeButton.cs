/*
 * A hidden plus or minus button for one item slot, with counts clamped to 0 through 9; Start reads
 * the slot and the direction from object names.
 */
using UnityEngine;

public class ItemCountChangeButton : MonoBehaviour {

	DataCarrier dataCarrier;
	int itemNumber;
	int value;

	void Start () {
	
		dataCarrier = FindObjectOfType<DataCarrier>();

		SetActive(false);
		
		string temp = this.transform.parent.name;
		// For example, a parent named Item_3 yields 3, so clicks change itemSlot[2]; a name
		// containing Increase adds 1, and any other name subtracts 1.
		string itemNumber_s = temp.Substring(temp.IndexOf('_') + 1);
		itemNumber = int.Parse(itemNumber_s);
		
		value = (this.name.Contains("Increase")) ? 1 : -1; 
	}

	public void SetActive (bool b) {
	
		this.renderer.enabled = b;
		this.collider.enabled = b;
	}

	void OnMouseDown () {
		
		dataCarrier.itemSlot[itemNumber - 1] += value;
		
		if(dataCarrier.itemSlot[itemNumber - 1] > 9) {
			dataCarrier.itemSlot[itemNumber - 1] = 9;
		} else if(dataCarrier.itemSlot[itemNumber - 1] < 0) {
			dataCarrier.itemSlot[itemNumber - 1] = 0;
		}
	}
}
