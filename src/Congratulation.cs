/*
 * A stage-clear screen. Start labels the stage, or hides the number on a bonus stage, chooses the
 * next scene and shows the money and lucky coins. The ShowResult coroutine then plays a timed
 * sequence: it converts money into lucky coins, reveals the collected items, places the earned
 * stars and opens the skill-slot window. For stage 0 or an opened skill slot, the close and next
 * buttons are disabled first, and OnWindowClose, the message name handed to that window, turns
 * them back on. A click on this object through OnMouseDown skips the waits of the counting.
 */
using UnityEngine;
using System.Collections;

public class Congratulation : MonoBehaviour
{
	public  string		stageNamePrefix;
	public	int			stageNumber;
	public	int			money;
	public	int			luckyCoin;
	public	int[]		stageItem;
	public	bool[]		star;
	public	GameObject	starPrefab;
	public	Transform[]	starPosition;
	public	bool		skillSlotOpened;
	public	GameObject	windowPrefab;
	public	Collider2D	closeButtonCollider;
	public	Collider2D	nextButtonCollider;
	public	int			exchangeRate;

	private AudioControl	audioControl;
	private	NumberControl	moneyControl;
	private	NumberControl	luckyCoinControl;
	private bool			moneyCountWait = true;

	void Start ()
	{
		audioControl = GetComponent<AudioControl> ();

		GameObject stageNum = GameObject.Find ("StageNumber");
		GameObject bonusStage = GameObject.Find ("BonusStage");
		NextScene nextscene = GameObject.Find ("nextstage_botton").GetComponent<NextScene> ();
		if (stageNamePrefix == "Stage_") {
			bonusStage.SetActive (false);
			stageNum.GetComponent<NumberControl> ().ShowNumber (stageNumber);
			// Single-digit stage numbers shift the label 0.215 to the left and chain to the next
			// stage; stage 10 and above send both buttons to the map selection.
			if (stageNumber < 10) {
				Vector3 v = stageNum.transform.position;
				v.x -= 0.215f;
				stageNum.transform.position = v;
				nextscene.sceneName = stageNamePrefix + (stageNumber + 1);
			} else {
				GameObject.Find ("Closing button").GetComponent<NextScene> ().sceneName = "02_MapSelection";
				nextscene.sceneName = "02_MapSelection";
			}
		} else {
			// Any other prefix counts as a bonus stage, and its next button leads to "Stage_6".
			stageNum.SetActive (false);
			nextscene.sceneName = "Stage_6";
		}

		moneyControl = GameObject.Find ("MoneyNumber").GetComponent<NumberControl> ();
		moneyControl.ShowNumber (money);
		luckyCoinControl = GameObject.Find ("LuckyCoinNumber").GetComponent<NumberControl> ();
		luckyCoinControl.ShowNumber (luckyCoin);

		StartCoroutine (ShowResult ());
	}

	private IEnumerator ShowResult ()
	{
		if (stageNumber == 0 || skillSlotOpened) {
			closeButtonCollider.enabled = false;
			nextButtonCollider.enabled = false;
		}

		yield return new WaitForSeconds (1.5f);

		// お金をラッキーコインに交換
		while (money >= exchangeRate) {
			// Each lucky coin drains money in steps of 10, e.g. rate 100 takes ten steps of 0.1 s
			// each while waiting is on; the outer loop ends once money is below the rate.
			for (int i = 0; i < exchangeRate / 10; i++) {
				money -= 10;
				moneyControl.ShowNumber (money);
				// After a click clears moneyCountWait, the remaining steps run without sounds or
				// waits within the same frame.
				if (moneyCountWait) {
					audioControl.PlayClip (1);
					yield return new WaitForSeconds (0.1f);
				}
			}
			luckyCoin++;
			luckyCoinControl.ShowNumber (luckyCoin);
			if (moneyCountWait) {
				audioControl.PlayClip (2);			// ラッキーコインを獲得するたびに鳴っているSE
			}
		}

		// アイテム獲得の演出
		for (int i = 0; i < stageItem.Length && stageItem [i] != -1; i++) {
			yield return new WaitForSeconds (0.5f);
			// Slot i shows in the object Item/Position_ plus i+1 in two digits, e.g. index 0 uses
			// Position_01; the loop ends at the first -1, the empty marker Score fills the slots
			// with.
			GameObject itemObject = GameObject.Find ("Item/Position_" + (i + 1).ToString ("D2"));
			SpriteRenderer sr = itemObject.renderer as SpriteRenderer;
			sr.sprite = Resources.Load<Sprite> ("Sprites/Items/item_" + stageItem [i].ToString ("D2"));
			audioControl.PlayClip (3);
		}

		yield return new WaitForSeconds (1f);

		// スター獲得の演出
		for (int i = 0; i < star.Length; i++) {
			// Every slot waits 0.5 s whether or not its star was earned; earned stars are parented
			// to this screen at the matching starPosition.
			if (star [i]) {
				Vector3 pos = starPosition [i].position;
				GameObject gObj = (GameObject)Instantiate (starPrefab, pos, Quaternion.identity);
				gObj.transform.parent = transform;
			}
			yield return new WaitForSeconds (0.5f);
		}

		if (skillSlotOpened) {
			// This object and the "OnWindowClose" name are handed to the window as its message
			// target.
			GameObject windowObj = Instantiate (windowPrefab, new Vector3 (0, -1.1f, 0), Quaternion.identity) as GameObject;
			windowObj.GetComponent<OpenSkillSlotWindow> ().messageReceiver = this.gameObject;
			windowObj.GetComponent<OpenSkillSlotWindow>().messageName = "OnWindowClose";
		}

		if (stageNumber == 0) {
			// SetFlag on the scene's TutorialManager is called only after the whole sequence has
			// played.
			CalreDor.Tutorial.TutorialManager manager = FindObjectOfType<CalreDor.Tutorial.TutorialManager> ();
			manager.SetFlag ();
		}
	}

	private void OnMouseDown ()
	{
		// This disables the waits and sounds of the money exchange only; the item and star delays
		// still run.
		moneyCountWait = false;
	}

	void OnWindowClose ()
	{
		closeButtonCollider.enabled = true;
		nextButtonCollider.enabled = true;
	}
}
