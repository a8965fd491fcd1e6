/*
 * Tallies stage money, lucky coins and collected items during play. Start counts the coin points
 * and bonus items placed in the scene as the maxima, and GetStar later turns the tallies into
 * three star flags. The display shows the DataCarrier money plus the stage money.
 */
using UnityEngine;

[RequireComponent (typeof(NumberControl))]
public class Score : MonoBehaviour
{
	private DebugStatus debugStatus;
	public int stageMoney;
	public int stageMoneyMax;
	public int[] stageItem;
	public int itemCountMax;
	public int stageLuckyCoin;
	public int exchangeRate;
	private NumberControl numberControl;
	private DataCarrier dataCarrier;

	void Start ()
	{
		dataCarrier = FindObjectOfType<DataCarrier> ();
		
		stageMoney = 0;
		
		numberControl = GetComponent<NumberControl> ();
		numberControl.ShowNumber (dataCarrier.money + stageMoney);
		
		stageMoneyMax = 0;
		// 置いてあるコインを数えて、最大値を出す
		ItemControl [] itemControl = FindObjectsOfType<ItemControl>();
		// Only Coin items count, so Sushi and LuckyCoin points never raise stageMoneyMax.
		foreach(ItemControl control in itemControl){
			if(control.type == ItemControl.Type.Coin){
				stageMoneyMax += control.point;
			}
		}
		// 置いてある宝箱の数を数える
		itemCountMax = FindObjectsOfType<BonusItemControl>().Length;
		// 箱の中身を初期化
		stageItem = new int[]{-1, -1, -1, -1, -1, -1, -1, -1};

		debugStatus = FindObjectOfType<DebugStatus>();
	}

	void Update ()
	{
		if(debugStatus)	debugStatus.strStageCoin = stageMoney.ToString() + "／" + stageMoneyMax.ToString();
	}

	public void AddPoint (int point)
	{
		stageMoney += point;
		numberControl.ShowNumber (dataCarrier.money + stageMoney);
	}

	public void AddLuckyCoin (int point)
	{
		stageLuckyCoin += point;
	}

	// お金とラッキーコインを交換する。前引数はお金にしか使えない
	public void ExchangeMoney (ref int money, ref int luckyCoin)
	{
		// Integer division and remainder: money 250 at rate 100 gives 2 lucky coins and leaves 50.
		luckyCoin += money / exchangeRate;
		money = money % exchangeRate;
	}

	public void AddItem (int number)
	{
		// An item fills the first -1 slot; once all eight slots are taken, the number is dropped
		// and only a warning is logged.
		for(int i=0;i<stageItem.Length;i++){
			if(stageItem[i] == -1){
				stageItem[i] = number;
				return;
			}
		}
		Debug.LogWarning("ステージにアイテムを置き過ぎです");
	}

	public void GetStar (out bool[] star)
	{
		// Star 0 needs hp of at least 8, and star 1 needs 80% of stageMoneyMax, e.g. 40 of 50; a
		// stage with no coins and none collected gives 0/0, which is NaN, so star 1 stays false.
		star = new bool[] { false, false, false };
		// スターの数を確認
		star[0] = FindObjectOfType<PlayerHp>().hp >= 8;
		// コイン獲得率80％以上でスター追加
		if ((float)stageMoney / (float)stageMoneyMax >= 0.8f) {
			star [1] = true;
		}
		// アイテム拾ってたら最後のスターゲット
		int i;
		// The empty-bodied loop counts the filled slots up to the first -1, and star 2 needs that
		// count to equal the bonus items placed, so a stage with none earns it.
		for (i=0; i < stageItem.Length && stageItem [i] != -1; i++);
		if (i == itemCountMax) {
			star [2] = true;
		}
	}
}
