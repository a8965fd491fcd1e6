/*
 * A click adds a fixed step to either the lucky coin or the money total in the DataCarrier; type
 * picks the total and number picks the step.
 */
using UnityEngine;
using CalreDor.Common;

public class ChangeDataButton : MonoBehaviour {

	public enum Type {
		LuckyCoin,
		Money,
	}
	public Type type;
	
	public enum Number {
		Thousand,
		Hundred,
		Ten,
		One,
	}
	public Number number;
	
	
	int count;
	DataCarrier dataCarrier;
	
	void Start () {
		
		dataCarrier = FindObjectOfType<DataCarrier>();
		
		// Maps the digit position to its step; for example, Hundred gives 100, so three clicks add
		// 300.
		switch(number) {
		case ChangeDataButton.Number.Thousand:
			count = 1000;
			break;
		case ChangeDataButton.Number.Hundred:
			count = 100;
			break;
		case ChangeDataButton.Number.Ten:
			count = 10;
			break;
		case ChangeDataButton.Number.One:
			count = 1;
			break;
		}
	}
	
	void Update () {
	
	}

	void OnMouseDown () {

		switch(type) {
		case ChangeDataButton.Type.LuckyCoin:
			dataCarrier.luckyCoin += count;
			break;
		case ChangeDataButton.Type.Money:
			dataCarrier.money += count;
			break;
		}
	}
}
