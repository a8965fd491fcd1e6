using UnityEngine;
using CalreDor.Common;

/// <summary>
/// The player's data, kept by one object across scene loads. It reads PlayerPrefs when it wakes;
/// StoreData writes the chosen categories back.
/// </summary>
public class DataCarrier : MonoBehaviour {

	[System.Flags]
	public enum Category {
		None = 0,
		PlayerData = 1,
		StageData = 2,
		SkillData = 4,
		ItemData = 8,
		AudioData = 16,
		ChallengeRun = 32,
	}

	// PlayerData
	public int luckyCoin;
	public int money;
	public string stageNamePrefix;
	public int nextStageNumber;
	// StageData
	public StageData[] stageData;
	public StageData[] bonusStageData;
	// SkillData
	public Skill.Type[] skillSlots;
	public Skill.Type[] skillCollection;
	// ItemData: itemSlot[n - 1] counts item n.
	public int[] itemSlot;
	// AudioData
	public bool playSound;
	public bool playBGM;
	// ChallengeRun
	public ChallengeRunData[] challengeRunData;
	// Not saved.
	public bool debugMode;
	public string prevSceneName;

	private static DataCarrier instance;

	/// <summary>
	/// Only the first instance survives scene loads; later ones destroy themselves.
	/// </summary>
	void Awake () {
		if(instance == null) {
			DontDestroyOnLoad(this.gameObject);
			instance = this;
			LoadData();
		} else {
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Reads every category. A key not saved yet gives the value of a new game. Keys of array
	/// entries carry the 0-based index, e.g. "Stage_0_ClearCount" is stage 1.
	/// </summary>
	private void LoadData () {
		luckyCoin = PlayerPrefs.GetInt("LuckyCoin", 0);
		money = PlayerPrefs.GetInt("Money", 0);
		stageNamePrefix = PlayerPrefs.GetString("StageNamePrefix", "Stage_");
		nextStageNumber = PlayerPrefs.GetInt("NextStageNumber", 1);

		// Ten stages, of which only the first can be selected at first.
		stageData = new StageData[10];
		for(int i = 0; i < stageData.Length; i++) {
			stageData[i] = LoadStageData("Stage_" + i, i == 0);
		}
		bonusStageData = new StageData[1];
		for(int i = 0; i < bonusStageData.Length; i++) {
			bonusStageData[i] = LoadStageData("BonusStage_" + i, false);
		}

		// The first slot is open, the others locked.
		skillSlots = new Skill.Type[4];
		for(int i = 0; i < skillSlots.Length; i++) {
			Skill.Type slot = (i == 0) ? Skill.Type.None : Skill.Type.Locking;
			skillSlots[i] = (Skill.Type)PlayerPrefs.GetInt("SkillSlot_" + i, (int)slot);
		}
		// Room for all nine skills.
		skillCollection = new Skill.Type[9];
		for(int i = 0; i < skillCollection.Length; i++) {
			skillCollection[i] = (Skill.Type)PlayerPrefs.GetInt("SkillCollection_" + i, (int)Skill.Type.None);
		}

		// Item numbers run from 1 to 99, as the item_NN sprites do.
		itemSlot = new int[99];
		for(int i = 0; i < itemSlot.Length; i++) {
			itemSlot[i] = PlayerPrefs.GetInt("ItemSlot_" + i, 0);
		}

		playSound = PlayerPrefs.GetInt("PlaySound", 1) == 1;
		playBGM = PlayerPrefs.GetInt("PlayBGM", 1) == 1;

		challengeRunData = new ChallengeRunData[1];
		for(int i = 0; i < challengeRunData.Length; i++) {
			challengeRunData[i] = new ChallengeRunData();
			for(int j = 0; j < challengeRunData[i].bestRecord.Length; j++) {
				challengeRunData[i].bestRecord[j] = PlayerPrefs.GetInt("ChallengeRun_" + i + "_BestRecord_" + j, 0);
			}
		}
	}

	private StageData LoadStageData (string key, bool canSelect) {
		StageData data = new StageData();
		data.canSelect = PlayerPrefs.GetInt(key + "_CanSelect", canSelect ? 1 : 0) == 1;
		data.clearCount = PlayerPrefs.GetInt(key + "_ClearCount", 0);
		for(int i = 0; i < data.star.Length; i++) {
			data.star[i] = PlayerPrefs.GetInt(key + "_Star_" + i, 0) == 1;
		}
		return data;
	}

	/// <summary>
	/// Saves only the given categories, with the keys LoadData reads.
	/// </summary>
	public void StoreData (Category categories) {
		if((categories & Category.PlayerData) != 0) {
			PlayerPrefs.SetInt("LuckyCoin", luckyCoin);
			PlayerPrefs.SetInt("Money", money);
			PlayerPrefs.SetString("StageNamePrefix", stageNamePrefix);
			PlayerPrefs.SetInt("NextStageNumber", nextStageNumber);
		}
		if((categories & Category.StageData) != 0) {
			for(int i = 0; i < stageData.Length; i++) {
				StoreStageData("Stage_" + i, stageData[i]);
			}
			for(int i = 0; i < bonusStageData.Length; i++) {
				StoreStageData("BonusStage_" + i, bonusStageData[i]);
			}
		}
		if((categories & Category.SkillData) != 0) {
			for(int i = 0; i < skillSlots.Length; i++) {
				PlayerPrefs.SetInt("SkillSlot_" + i, (int)skillSlots[i]);
			}
			for(int i = 0; i < skillCollection.Length; i++) {
				PlayerPrefs.SetInt("SkillCollection_" + i, (int)skillCollection[i]);
			}
		}
		if((categories & Category.ItemData) != 0) {
			for(int i = 0; i < itemSlot.Length; i++) {
				PlayerPrefs.SetInt("ItemSlot_" + i, itemSlot[i]);
			}
		}
		if((categories & Category.AudioData) != 0) {
			PlayerPrefs.SetInt("PlaySound", playSound ? 1 : 0);
			PlayerPrefs.SetInt("PlayBGM", playBGM ? 1 : 0);
		}
		if((categories & Category.ChallengeRun) != 0) {
			for(int i = 0; i < challengeRunData.Length; i++) {
				for(int j = 0; j < challengeRunData[i].bestRecord.Length; j++) {
					PlayerPrefs.SetInt("ChallengeRun_" + i + "_BestRecord_" + j, challengeRunData[i].bestRecord[j]);
				}
			}
		}
		PlayerPrefs.Save();
	}

	private void StoreStageData (string key, StageData data) {
		PlayerPrefs.SetInt(key + "_CanSelect", data.canSelect ? 1 : 0);
		PlayerPrefs.SetInt(key + "_ClearCount", data.clearCount);
		for(int i = 0; i < data.star.Length; i++) {
			PlayerPrefs.SetInt(key + "_Star_" + i, data.star[i] ? 1 : 0);
		}
	}

	/// <summary>
	/// Wipes all saved data, the "Activate" pref too, and starts a new game.
	/// </summary>
	public void ClearData () {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		LoadData();
	}

	/// <summary>
	/// Adds one of item number. A count stays within 0..9: an item that finds its count already
	/// at 9 opens the first locked skill slot instead. Returns true when it opened one.
	/// </summary>
	public bool AddItem (int number) {
		if(itemSlot[number - 1] < 9) {
			itemSlot[number - 1]++;
			return false;
		}
		for(int i = 0; i < skillSlots.Length; i++) {
			if(skillSlots[i] == Skill.Type.Locking) {
				skillSlots[i] = Skill.Type.None;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Puts the skill into the first free place of the collection, unless it is there already.
	/// </summary>
	public void AddSkill (Skill.Type type) {
		for(int i = 0; i < skillCollection.Length; i++) {
			if(skillCollection[i] == type) {
				return;
			}
		}
		for(int i = 0; i < skillCollection.Length; i++) {
			if(skillCollection[i] == Skill.Type.None) {
				skillCollection[i] = type;
				return;
			}
		}
	}

	public int GetSkillCollectionFlag () {
		return GetFlag(skillCollection);
	}

	public int GetSkillSlotFlag () {
		return GetFlag(skillSlots);
	}

	/// <summary>
	/// Bit n is set for each skill n in the list; None and Locking set nothing.
	/// </summary>
	private int GetFlag (Skill.Type[] types) {
		int flag = 0;
		foreach(Skill.Type type in types) {
			if(type != Skill.Type.None && type != Skill.Type.Locking) {
				flag |= 1 << (int)type;
			}
		}
		return flag;
	}
}
