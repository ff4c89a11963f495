/*
 * Holds the state of one combat run: the theme order, level counters, kill and death tallies per
 * role, and the pools of weapons, armor, skills and passives that loot can be drawn from.
 * ResetRuntimeData_CombatField rebuilds all of this state. It reads the persistent unlock tables
 * in RuntimeDataManager.passiveData and RuntimeDataManager.equipData, so those must be loaded
 * before it runs. The secret flags live in a static dictionary shared by every instance. They
 * start true for each item marked secret and are switched off one at a time through
 * ReleaseLootItemSecret.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuntimeData_CombatField 
{
	public List <EnumDefine.ENUM_SceneThemeType> themeList = new List <EnumDefine.ENUM_SceneThemeType>();
	public int curScenePrefixIdx;
	public int curLevel;
	public int mainPlayerGetSoul;
	public int curAttrPassiveCount; // 場景上 掉落的物件的 身上 concurrent 的 stat
	public int curFoodLootCount;
	public bool isRevived;
	public int followPetId;
	public bool isshowtutorial;

	public List <StaticData_LootItem> okWeaponList = new List<StaticData_LootItem>();
	public List <StaticData_LootItem> okArmorList = new List<StaticData_LootItem>();
	public List <StaticData_LootItem> okSkillList = new List<StaticData_LootItem>();
	public List <StaticData_LootItem> okPassiveList = new List<StaticData_LootItem>();
	public List <StaticData_LootItem> spawnedEquipList = new List<StaticData_LootItem>();
	public List <int> unlockedEquipList = new List<int>();
	public List <int> unlockedPassiveList = new List<int>();

	public List <RuntimeData_WorldData_KDData> kdData = new List<RuntimeData_WorldData_KDData>();

	static public Dictionary <int, bool> secretDic = new Dictionary <int, bool>();

	public RuntimeData_CombatField()
	{

	}

	public void InitRuntimeData_CombatField ()
	{

	}

	public void ResetRuntimeData_CombatField ()
	{
		// Rebuilt in a fixed order, so after a reset index 0 is E_Graveyard and index 3 is
		// E_Final.
		themeList.Clear ();
		themeList.Add (EnumDefine.ENUM_SceneThemeType.E_Graveyard);
		themeList.Add (EnumDefine.ENUM_SceneThemeType.E_Forest);
		themeList.Add (EnumDefine.ENUM_SceneThemeType.E_Cave);
		themeList.Add (EnumDefine.ENUM_SceneThemeType.E_Final);

		curScenePrefixIdx = 0;
		curLevel = 0;
		curAttrPassiveCount = 0;
		curFoodLootCount = 0;
		mainPlayerGetSoul = 0;
		isRevived = false;
		followPetId = 0;
		ResetOKEquipList ();
		okPassiveList.Clear();
		// Only passives whose lock flag is false become loot candidates. passiveLockDic holds only
		// item passives, so other passives never enter this pool.
		foreach (KeyValuePair<int, bool> kvp in RuntimeDataManager.passiveData.passiveLockDic)
		{
			if (!kvp.Value)
			{
				StaticData_RolePassiveItem passiveData = StaticDataManager.passiveLib.GetPassiveById(kvp.Key);
				okPassiveList.Add(StaticDataManager.lootItemLib.GetLootItemById(passiveData.passiveResId));
			}
		}
		okSkillList.Clear ();
		// Every skill loot item is offered, with no unlock check.
		for (int i = 0; i < StaticDataManager.lootItemLib.itemList_skill.Length; i++)
		{
			okSkillList.Add (StaticDataManager.lootItemLib.itemList_skill[i]);
		}
        secretDic.Clear ();
		// Item ids flagged as secret must be unique, because Dictionary.Add throws on a duplicate
		// key.
		for (int i=0; i<StaticDataManager.lootItemLib.itemList.Length; i++)
		{
			if (StaticDataManager.lootItemLib.itemList[i].isSecrect)
				secretDic.Add (StaticDataManager.lootItemLib.itemList[i].itemId, true);
		}

		spawnedEquipList.Clear ();
		kdData.Clear ();
		unlockedEquipList.Clear ();
		unlockedPassiveList.Clear ();

		// The count is rolled last, so each reset starts the run with a fresh random value.
		ResetRuntimeAttrPassiveCount ();
	}

	public void ResetOKEquipList ()
	{
		okWeaponList.Clear();
		okArmorList.Clear();
		foreach (KeyValuePair<int, bool> kvp in RuntimeDataManager.equipData.equipLockDic)
		{
			if (!kvp.Value)
			{
				StaticData_EquipItem equipData = StaticDataManager.equipmentLib.GetEquipmentById(kvp.Key);
				// An item enters a pool only if both the item and its equipment type are unlocked.
				// Every type other than E_Armor goes to the weapon pool.
				if (!RuntimeDataManager.equipData.GetEquipTypeLocked(equipData.equipType))
				{
					if (equipData.equipType == EnumDefine.ENUM_EquipType.E_Armor)
						okArmorList.Add(StaticDataManager.lootItemLib.GetLootItemById(equipData.itemId));
					else
						okWeaponList.Add(StaticDataManager.lootItemLib.GetLootItemById(equipData.itemId));
				}
			}
		}
	}

	public bool IsLootItemInSecret (int id)
	{
		// Unknown ids count as not secret. A released id stays false until the next reset refills
		// the dictionary.
		if (secretDic.ContainsKey (id))
			return secretDic [id];
		return false;
	}

	public void ReleaseLootItemSecret (int id)
	{
		if (secretDic.ContainsKey (id))
			secretDic [id] = false;
	}

	public void ResetRuntimeAttrPassiveCount ()
	{
		// The result is assigned to an int, so this is Unity's integer Random.Range, which
		// excludes the upper bound. For example, a range of (2, 5) yields 2, 3 or 4.
		curAttrPassiveCount = Random.Range (Config.LOOT_ATTRPASSIVECOUNTRANGE.x, Config.LOOT_ATTRPASSIVECOUNTRANGE.y);
	}

	public void OnMainplayerGetSoul (int value)
	{
		mainPlayerGetSoul += value;
	}

	public void OnPlayerKillRole (int rId)
	{
		bool isFind = false;
		// Each role id has at most one entry. The first match is updated; otherwise a new entry
		// starting at one kill is appended.
		for (int i=0; i<kdData.Count; i++)
		{
			if (kdData[i].roleId == rId)
			{
				kdData[i].killCount++;
				isFind = true;
				break;
			}
		}
		if (!isFind)
		{
			RuntimeData_WorldData_KDData tmpKDData = new RuntimeData_WorldData_KDData ();
			tmpKDData.roleId = rId;
			tmpKDData.killCount = 1;
			kdData.Add (tmpKDData);
		}
	}

	public void OnPlayerBeKilledByRole (int rId)
	{
		bool isFind = false;
		// Same lookup as OnPlayerKillRole, but it counts deaths; a new role starts with one death.
		for (int i=0; i<kdData.Count; i++)
		{
			if (kdData[i].roleId == rId)
			{
				kdData[i].bekilledCount++;
				isFind = true;
				break;
			}
		}
		if (!isFind)
		{
			RuntimeData_WorldData_KDData tmpKDData = new RuntimeData_WorldData_KDData ();
			tmpKDData.roleId = rId;
			tmpKDData.bekilledCount = 1;
			kdData.Add (tmpKDData);
		}
	}

	public void ResetSpawnedEquipmentList ()
	{
		spawnedEquipList.Clear ();
	}

	public void UnlockEquip (int unlockEquipId)
	{
		// These run-scoped lists ignore duplicates and are separate from the persistent unlock
		// tables. They are emptied on every reset.
		if (!unlockedEquipList.Contains (unlockEquipId))
			unlockedEquipList.Add (unlockEquipId);
	}

	public void UnlockPassive (int unlockPassiveId)
	{
		if (!unlockedPassiveList.Contains (unlockPassiveId))
			unlockedPassiveList.Add (unlockPassiveId);
	}

	public bool GetEquipUnlocked (int equipId)
	{
		for (int i=0; i<unlockedEquipList.Count; i++)
		{
			if (unlockedEquipList[i] == equipId)
				return true;
		}
		return false;
	}
}
