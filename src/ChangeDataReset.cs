/*
 * A click sets both the DataCarrier's lucky coin and money totals to zero.
 */
using UnityEngine;
using CalreDor.Common;

public class ChangeDataReset : MonoBehaviour {

	DataCarrier dataCarrier;

	void Start () {

		dataCarrier = FindObjectOfType<DataCarrier>();
	}

	void OnMouseDown () {

		dataCarrier.luckyCoin = 0;
		dataCarrier.money = 0;
	}
}
