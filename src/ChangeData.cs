/*
 * Each frame, pushes the DataCarrier's lucky coin and money totals into the NumberControl
 * components on the LuckyCoinNumber and MoneyNumber objects, so the display follows any change
 * made elsewhere.
 */
using UnityEngine;
using CalreDor.Common;

public class ChangeData : MonoBehaviour {

	DataCarrier dataCarrier;
	
	NumberControl luckyCoinControl;
	NumberControl moneyControl;

	void Start () {
		
		dataCarrier = FindObjectOfType<DataCarrier>();
		luckyCoinControl = GameObject.Find ("LuckyCoinNumber").GetComponent<NumberControl>();
		moneyControl = GameObject.Find ("MoneyNumber").GetComponent<NumberControl>();
	}

	void Update () {
		
		luckyCoinControl.ShowNumber(dataCarrier.luckyCoin);
		moneyControl.ShowNumber(dataCarrier.money);
	}
}
