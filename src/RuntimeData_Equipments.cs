/*
 * Keeps the persistent equipment progress: which equipment types and which items are unlocked, and
 * each item's upgrade level. InitRuntimeData_Equipments rebuilds the tables from the static
 * equipment library and the JSON save file. Ids that appear only in the save file are dropped, and
 * ids missing from it get defaults. Each unlock or level-up that changes a known entry writes the
 * whole snapshot back through SaveData. Listeners on Event_OnLevelUp and Event_OnUnlock are called
 * only after that save.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class RuntimeData_Equipments 
{
	public Dictionary <EnumDefine.ENUM_EquipType, bool>	equipTypeLockDic = new Dictionary <EnumDefine.ENUM_EquipType, bool>();
	public Dictionary <int, int> equipLevelDic = new Dictionary<int, int>();

	public Dictionary <int, bool> equipLockDic = new Dictionary<int, bool>();

	// delegate
	public delegate void Delegate_RuntimeDataEquipments_OnLevelUp (int id, int level);

	public Delegate_RuntimeDataEquipments_OnLevelUp Event_OnLevelUp;

	public delegate void Delegate_RuntimeDataEquipments_OnUnlock (int id);

	public Delegate_RuntimeDataEquipments_OnUnlock Event_OnUnlock;

	public RuntimeData_Equipments()
	{
	}

	public void InitRuntimeData_Equipments ()
	{
		equipTypeLockDic.Clear ();
		equipLevelDic.Clear ();
        equipLockDic.Clear ();

		RuntimeData_Equipments_SaveData saveData = null;
		// Without a save file, saveData stays null and every entry falls back to its default:
		// locked and level 0.
		if (File.Exists(Config.RuntimeData_PersistentPath + "equipmentData.bytes"))
		{
			byte[] byteArray = File.ReadAllBytes(Config.RuntimeData_PersistentPath + "equipmentData.bytes");

			var resp = DataUtils.GetString(byteArray);
			object tempata = JsonUtility.FromJson(resp, typeof(RuntimeData_Equipments_SaveData));
			saveData = tempata as RuntimeData_Equipments_SaveData;
		}

		// Dictionaries are filled with Add, so Init clears them first.
		foreach (EnumDefine.ENUM_EquipType type in System.Enum.GetValues (typeof (EnumDefine.ENUM_EquipType)))
		{
			// Every value of ENUM_EquipType gets an entry, and each one defaults to locked.
			bool isLock = true;
			if (saveData != null)
			{
				for (int i=0; i<saveData.equipTypeLockList.Count; i++)
				{
					if (saveData.equipTypeLockList[i].x == (int) type)
					{
						isLock = Fun.GetBool (saveData.equipTypeLockList[i].y);
						break;
					}
				}
			}
			// Types listed in Config.EQUIPMENTTYPE_INITUNLOCK are forced open even when the save
			// says locked.
			for (int i=0; i<Config.EQUIPMENTTYPE_INITUNLOCK.Length; i++)
			{
				if (type == Config.EQUIPMENTTYPE_INITUNLOCK[i])
				{
					isLock = false;
					break;
				}
			}
			equipTypeLockDic.Add (type, isLock);
		}

		for (int i=0; i<StaticDataManager.equipmentLib.equipList.Length; i++)
        {
			int id = StaticDataManager.equipmentLib.equipList [i].equipId;
			
			int level = 0;
			bool isLock = true;
			if (saveData != null)
			{
				for (int j=0; j<saveData.equipLevelList.Count; j++)
				{
					if (id == saveData.equipLevelList[j].x)
					{
						level = saveData.equipLevelList[j].y;
						// A stored level above Config.EQUIPMENT_UPGRADELEVEL_CAP is clamped to the
						// cap on load.
						if (level > Config.EQUIPMENT_UPGRADELEVEL_CAP)
							level = Config.EQUIPMENT_UPGRADELEVEL_CAP;
						break;
					}
				}
			
				for (int j=0; j<saveData.equipLockList.Count; j++)
				{
					if (id == saveData.equipLockList[j].x)
					{
						Vec2 v = saveData.equipLockList[j];
	                    // SaveData writes 1 for locked and 0 for unlocked, so only a stored 1
	                    // reads back as locked.
	                    isLock = v.y.Equals(1);
						break;
					}
				}
			}
			// Ids in Config.EQUIPMENT_INITUNLOCK are unlocked whatever the save holds.
			for (int i1=0; i1<Config.EQUIPMENT_INITUNLOCK.Length; i1++)
			{
				if (Config.EQUIPMENT_INITUNLOCK[i1] == id)
				{
					isLock = false;
					break;
				}
			}
			equipLevelDic.Add (id, level);
            equipLockDic.Add(id, isLock);
        }
	}

	public int GetEquipLevel (int equipId)
	{
		// Ids outside the static library read as level 0.
		if (equipLevelDic.ContainsKey (equipId))
			return equipLevelDic [equipId];
		return 0;
	}

	//做裝備等級提升
	public void Equip_LevelUp (int equipId)
	{
		// Unknown ids and levels at the cap are ignored; the level is raised and saved before
		// listeners are told, so they read the new value.
		if (equipLevelDic.ContainsKey (equipId) && equipLevelDic[equipId] < Config.EQUIPMENT_UPGRADELEVEL_CAP)
		{
            equipLevelDic[equipId] += 1;
            SaveData ();
			if (Event_OnLevelUp != null)
				Event_OnLevelUp (equipId, equipLevelDic[equipId]);
		}
	}

	//取得裝備解鎖狀態
	public bool GetEquipLocked (int equipId)
	{
		if (equipLockDic.ContainsKey (equipId))
			return equipLockDic[equipId];
		// Unknown ids are reported as locked.
		return true;
	}

	public bool GetEquipTypeLocked (EnumDefine.ENUM_EquipType type)
	{
		if (equipTypeLockDic.ContainsKey (type))
			return equipTypeLockDic[type];
		return true;
	}

	//做裝備解鎖
	public void UnlockEquip (int equipId)
	{
		Debug.Log ("[RuntimeData] Unlock equipment Id : " + equipId);
        
		// Unknown ids are ignored, with no save, no user-data update and no event. For known ids
		// the order is: save, then RuntimeDataManager.UpdateUserData with only its third flag set,
		// then the listeners.
		if (equipLockDic.ContainsKey (equipId))
		{
            equipLockDic[equipId] = false;
            SaveData();

            RuntimeDataManager.UpdateUserData(false, false, true, false, false, false, false);

			if (Event_OnUnlock != null)
				Event_OnUnlock (equipId);
		}

	}

	public void UnlockEquipType (EnumDefine.ENUM_EquipType type)
	{
		Debug.Log ("[RuntimeData] Unlock equipment type : " + type.ToString ());

		// Unlocking a type calls no listener, unlike UnlockEquip.
		if (equipTypeLockDic.ContainsKey (type))
		{
			equipTypeLockDic [type] = false;
			SaveData ();

			RuntimeDataManager.UpdateUserData(false, false, true, false, false, false, false);
		}
	}

	//做資料存取
	public void SaveData ()
	{
		// Builds a new snapshot each time from all three dictionaries as id/value pairs, with lock
		// flags stored as 1 or 0.
		RuntimeData_Equipments_SaveData saveData = new RuntimeData_Equipments_SaveData ();
		foreach (var kvp in equipTypeLockDic)
		{
			int key = (int) kvp.Key;
			int value = kvp.Value ? 1 : 0;

			saveData.equipTypeLockList.Add (new Vec2 (key, value));
		}
		foreach (var kvp in equipLevelDic)
		{
			saveData.equipLevelList.Add (new Vec2 (kvp.Key, kvp.Value));
		}
		foreach (var kvp in equipLockDic)
		{
			saveData.equipLockList.Add (new Vec2 (kvp.Key, kvp.Value ? 1 : 0));
		}

		string jsonData = JsonUtility.ToJson (saveData);

		// Creates the persistent folder first, so the target path exists before
		// DataUtils.SaveStringToPath writes the file.
		if (!Directory.Exists (Config.RuntimeData_PersistentPath))
			Directory.CreateDirectory(Config.RuntimeData_PersistentPath);

		DataUtils.SaveStringToPath(jsonData, Config.RuntimeData_PersistentPath + "equipmentData.bytes");
	}
}

[System.Serializable]
public class RuntimeData_Equipments_SaveData 
{
	/// <summary>
	/// Each Vec2 pairs an id or type value in x with a level or a 1/0 lock flag in y. Lists are
	/// used because JsonUtility cannot serialize dictionaries.
	/// </summary>
	public List <Vec2> equipTypeLockList = new List<Vec2>();
	public List <Vec2> equipLevelList = new List<Vec2>();
	public List <Vec2> equipLockList = new List<Vec2>();
}
