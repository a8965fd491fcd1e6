/*
 * Runs a stage: it ensures a DataCarrier exists, pushes this object's rigidbody rightward up to
 * maxMoveSpeed, and ends the run. ShowCongratulation updates unlocks, clear counts, stars, money,
 * coins and items in the DataCarrier, saves them and shows the result. ShowGameOver measures how
 * far the player got and, unless a boss takes the win, schedules the challenge-run ranking or the
 * game-over window after one second. StartWarning and WarningFinished switch the background music
 * around the boss warning.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

public class StageControl : MonoBehaviour {
	public int stageNumber;
	public GameObject finalImagePrefab;
	public GameObject congratulationPrefab;
	public GameObject gameOverPrefab;
	public GameObject challengeRunPrefab;
	public GameObject warning;
	public GameObject dataCarrierPrefab;
	public GameObject warningObject;
	public GameObject bossEmitterObject;
	public GameObject goalObject;
	private DataCarrier dataCarrier;
	private AudioControl audioControl;
	private int distance;
	private float progress;

	public float maxMoveSpeed = 8;// 走る速さの限界値。maxMoveSpeedをこえては走らない
	public float moveForce = 30;// 走る力。大きすぎると勢い＋ジャンプしっぱなしで一気にとびだす

	void Awake()
	{
		Debug.Log("StageControl Awake");
		// This is done in Awake so that Start finds a DataCarrier; an existing one is reused, not
		// duplicated.
		if(!FindObjectOfType<DataCarrier>())
		{
			Instantiate(dataCarrierPrefab);
		}

		audioControl = GetComponent<AudioControl>();
	}

	void Start()
	{
		dataCarrier = FindObjectOfType<DataCarrier>();

		// テスト用のシーンならリターン
		if(stageNumber == 0)
			return;

		// stageData is zero-based, so stage N reads index N-1. After a first clear, the boss
		// emitter and goal are removed and the warning object is renamed Goal, so ShowGameOver's
		// Find("Goal") measures to it.
		if(dataCarrier.stageData[stageNumber-1].clearCount >= 1)
		{
			if(warningObject != null && bossEmitterObject != null && goalObject != null)
			{
				Destroy(bossEmitterObject);
				Destroy(goalObject);
				warningObject.name = "Goal";
			}
		}
	}

	void Update()
	{
		// 前に歩く
		if (rigidbody2D.velocity.x < maxMoveSpeed)
		{
			rigidbody2D.AddForce(Vector2.right * moveForce);
		}
		else
		{
			rigidbody2D.velocity = new Vector2(maxMoveSpeed, rigidbody2D.velocity.y);
		}
	}

		public IEnumerator ShowCongratulation()
		{
				audioControl.PauseBGM();

				if(stageNumber == 10) {
						Instantiate(finalImagePrefab);
						yield return new WaitForSeconds(5.0f);
				}
				GameObject congratulationObject = (GameObject)Instantiate(congratulationPrefab);
				Congratulation congratulation = congratulationObject.GetComponent<Congratulation>();

				// ライフを写す
				GameObject lifePointObject = GameObject.Find("Lifepoint");
				// Moves the Lifepoint object under the result object and raises its sprites by 14
				// sorting orders so the lives show on the result screen.
				lifePointObject.transform.parent = congratulationObject.transform;
				lifePointObject.transform.localPosition = new Vector3(-4.15f, -0.6f, -0.0f);
				lifePointObject.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
				SpriteRenderer[] srs = lifePointObject.GetComponentsInChildren<SpriteRenderer>();
				foreach(SpriteRenderer sr in srs) {
						sr.sortingOrder += 14;
				}

				congratulation.stageNamePrefix = dataCarrier.stageNamePrefix;
				congratulation.stageNumber = stageNumber;

				Score score = FindObjectOfType<Score>();
				score.GetStar(out congratulation.star);// 星の取得状況を取ってくる

				// ユーザーデータを更新
				if(stageNumber == 0)
						dataCarrier.nextStageNumber = 1;// チュートリアルステージの場合、次のステージ番号だけ設定する
				else if(dataCarrier.stageNamePrefix == "Stage_")
				{
						// Stages 1 to 9 unlock the next stage at index stageNumber, and stage 10
						// wraps back to 1. Clearing stage 5 while stage 6 (index 5) is still
						// locked also unlocks the first bonus stage, which is why that check comes
						// before stage 6 is unlocked.
						if(stageNumber < 10)
						{
								if(stageNumber == 5 && !dataCarrier.stageData[5].canSelect)
										// ステージ6がプレー不可なら、ボーナスステージをプレー可に
										dataCarrier.bonusStageData[0].canSelect = true;

							dataCarrier.nextStageNumber = stageNumber+1;// 後は次のステージを
							dataCarrier.stageData[stageNumber].canSelect = true;// 次のステージをプレー可に
						} else
							dataCarrier.nextStageNumber = 1;

						// クリア回数を増やす
						dataCarrier.stageData[stageNumber-1].clearCount++;

						// 星の獲得状況を反映
						for(int i = 0; i < congratulation.star.Length; ++i) {
							if(congratulation.star[i])
								dataCarrier.stageData[stageNumber-1].star[i] = true;
						}
				} else if(dataCarrier.stageNamePrefix == "BonusStage_")
				{
						// A finished bonus stage sends the player back to normal stages with stage
						// 6 next, and locks that bonus stage again.
						dataCarrier.stageNamePrefix = "Stage_";
						dataCarrier.nextStageNumber = 6;// クリア後戻るのはステージセレクトの6ステージ目とする

						dataCarrier.bonusStageData[stageNumber-1].canSelect = false;
						dataCarrier.bonusStageData[stageNumber-1].clearCount++;// クリア回数を＋1

						// 星の獲得状況を反映
						for(int i = 0; i < congratulation.star.Length; ++i) {
							if(congratulation.star[i])
								dataCarrier.bonusStageData[stageNumber-1].star[i] = true;
						}
				}

				dataCarrier.money += score.stageMoney;
				dataCarrier.luckyCoin += score.stageLuckyCoin;

				congratulation.money = dataCarrier.money;
				congratulation.luckyCoin = dataCarrier.luckyCoin;
				congratulation.exchangeRate = score.exchangeRate;
				score.ExchangeMoney(ref dataCarrier.money, ref dataCarrier.luckyCoin);// 最大値を超えてる場合はここで丸める

				// スキル合成用のアイテムの入手
				congratulation.stageItem = score.stageItem;
				bool skillSlotOpened = false;
				// stageItem is read up to its end or the first -1, and any AddItem call returning
				// true marks a skill slot as opened.
				for(int i = 0; i < score.stageItem.Length && score.stageItem[i] != -1; ++i) {
						if(dataCarrier.AddItem(score.stageItem[i])) {
								skillSlotOpened = true;
						}
				}
				congratulation.skillSlotOpened = skillSlotOpened;

				// ユーザーデータをセーブ
				if(stageNumber != 0) {
						dataCarrier.StoreData(DataCarrier.Category.PlayerData | 
				                          DataCarrier.Category.StageData | 
				                          DataCarrier.Category.SkillData | 
				                          DataCarrier.Category.ItemData);
				}

				GameObject.Find ("GUI").SetActive (false);
		}
		
		public void ShowGameOver(Vector3 deathPosition)
		{
			Vector3 startPos = GameObject.Find("Start").transform.position;
			Vector3 goalPos = GameObject.Find("Goal").transform.position;
			// progress is the covered fraction of the start-to-goal x span: with start 0 and goal
			// 200, a death at 50 gives 0.25. distance is whole units from the start, capped at
			// 999999.
			progress = (deathPosition.x - startPos.x) / (goalPos.x - startPos.x);
			distance = (int)(deathPosition.x - startPos.x);
			if(distance > 999999)
				distance = 999999;

				BossParent boss = FindObjectOfType<BossParent>();
				// With a BossParent present, Win handles the ending and neither result window is
				// scheduled.
				if(boss) {
						boss.Win();
				} else {
						if(dataCarrier.stageNamePrefix == "ChallengeRun_")
								Invoke ("ShowChallengeRunResult", 1.0f);
						else
								Invoke ("ShowGameOverWindow", 1.0f);
				}
		}

		public void ShowChallengeRunResult()
		{
			DataCarrier dataCarrier = FindObjectOfType<DataCarrier>();
			dataCarrier.nextStageNumber = stageNumber;

			ChallengeRunData challengeRunData = dataCarrier.challengeRunData[stageNumber-1];

			// ベスト記録ならベスト記録を更新する
			int rank = challengeRunData.bestRecord.Length;
			// Finds the zero-based rank in a descending record list, moving up while distance is
			// not below the record above. With records 300, 200, 100 and distance 250, it stops at
			// rank 1, and a tie ranks ahead of the equal record.
			for(rank = challengeRunData.bestRecord.Length; rank > 0; --rank) {
				if(distance < challengeRunData.bestRecord[rank-1])
					break;
			}
			// A rank equal to the length means no place; otherwise lower records shift down,
			// dropping the last, and distance goes in at rank.
			if(rank < challengeRunData.bestRecord.Length) {
				for(int i = challengeRunData.bestRecord.Length-1; i > rank; --i)
					challengeRunData.bestRecord[i] = challengeRunData.bestRecord[i-1];
				challengeRunData.bestRecord[rank] = distance;
			}

			dataCarrier.StoreData(DataCarrier.Category.PlayerData | 
			                          DataCarrier.Category.ChallengeRun);

			GameObject challengeRunObject = Instantiate (challengeRunPrefab) as GameObject;
			ChallengeRunResult challengeRunResult = challengeRunObject.GetComponent<ChallengeRunResult>();
			challengeRunResult.stageNumber = stageNumber;
			challengeRunResult.distance = distance;
			challengeRunResult.rank = rank;

			GameObject.Find ("GUI").SetActive (false);
		}

		public void ShowGameOverWindow()
		{
			DataCarrier dataCarrier = FindObjectOfType<DataCarrier>();
			dataCarrier.nextStageNumber = stageNumber;

			// あくまでプレイヤーデータの方だけセーブ
			dataCarrier.StoreData(DataCarrier.Category.PlayerData);

			GameObject gameOverObject = Instantiate (gameOverPrefab) as GameObject;
			GameOver gameOver = gameOverObject.GetComponent<GameOver>();
			gameOver.stageNamePrefix = dataCarrier.stageNamePrefix;
			gameOver.stageNumber = stageNumber;
			gameOver.progress = progress;

			GameObject.Find ("GUI").SetActive (false);
		}

	// ボス出現前の注意のウインドウ
	public void StartWarning()
	{
		Instantiate (warning, new Vector3 (0.0f, 0.0f, 0.0f), Quaternion.identity);
		// Track 1 plays during the warning; WarningFinished, reached by name from Warning's
		// OnDestroy, switches to track 2.
		audioControl.ChangeBGM(1);
	}

	// 注意の終了時に呼ばれる
	private void WarningFinished() {
		Debug.Log ("Warning Finish");
		audioControl.ChangeBGM (2);
	}
}
