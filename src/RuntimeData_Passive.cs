/*
 * Keeps the persistent level and unlock flag of each item passive. The tables are loaded from the
 * static passive library and a JSON save file, and SaveData writes them back in full after each
 * change. Only passives marked isItemPassive get entries, so any other id reads as level 0 and
 * locked. RuntimeData_CombatField reads passiveLockDic when it builds its passive loot pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class RuntimeData_Passive 
{
	public Dictionary <int, int> passiveLevelDic = new Dictionary<int, int>();
	public Dictionary <int, bool> passiveLockDic = new Dictionary<int, bool>();

	public RuntimeData_Passive()
	{
	}

	public void InitRuntimeData_Equipments ()
	{
		passiveLevelDic.Clear ();
        passiveLockDic.Clear ();

		RuntimeData_Passive_SaveData saveData = null;
		// A missing file leaves saveData null, so every passive starts at level 0 and locked.
		if (File.Exists(Config.RuntimeData_PersistentPath + "passiveData.bytes"))
		{
			byte[] byteArray = File.ReadAllBytes(Config.RuntimeData_PersistentPath + "passiveData.bytes");

			var resp = DataUtils.GetString(byteArray);
			object tempata = JsonUtility.FromJson(resp, typeof(RuntimeData_Passive_SaveData));
			saveData = tempata as RuntimeData_Passive_SaveData;
		}

        for (int i = 0; i < StaticDataManager.passiveLib.passiveList.Length; i ++)
        {
			if (!StaticDataManager.passiveLib.passiveList[i].isItemPassive)
				continue;

            int id = StaticDataManager.passiveLib.passiveList[i].passiveId;
			int level = 0;
            bool isLock = true;
            
			if (saveData != null) 
			{
				for (int j=0; j<saveData.passiveLevelList.Count; j++)
				{
					if (id == saveData.passiveLevelList[j].x)
					{
						// The stored level is taken as is; the maxStar cap is applied only in
						// Passive_LevelUp.
						level = saveData.passiveLevelList [j].y;
						break;
					}
				}

				for (int j=0; j<saveData.passiveLockList.Count; j++)
				{
					if (id == saveData.passiveLockList[j].x)
					{
						Vec2 v = saveData.passiveLockList[j];
						// Only a stored 1 reads as locked, matching the 1/0 encoding that SaveData
						// writes.
						isLock = v.y.Equals(1);
						break;
					}
				}
			}
			// Ids in Config.PASSIVE_INITUNLOCK are unlocked regardless of the save.
			for (int i1=0; i1<Config.PASSIVE_INITUNLOCK.Length; i1++)
			{
				if (Config.PASSIVE_INITUNLOCK[i1] == id)
				{
					isLock = false;
					break;
				}
			}
            passiveLevelDic.Add(id, level);
            passiveLockDic.Add(id, isLock);
        }
	}

	public int GetPassiveLevel (int passiveId)
	{
		if (passiveLevelDic.ContainsKey (passiveId))
			return passiveLevelDic[passiveId];
		return 0;
	}

	//做被動等級提升
	public void Passive_LevelUp (int passiveId)
	{
		if (passiveLevelDic.ContainsKey (passiveId))
		{
			StaticData_RolePassiveItem data = StaticDataManager.passiveLib.GetPassiveById (passiveId);

            // The level is clamped to the passive's maxStar. For example, with maxStar 5 a level
            // of 5 stays 5, yet the file is still rewritten.
            passiveLevelDic[passiveId] = Mathf.Min(passiveLevelDic[passiveId] + 1, data.maxStar);

            SaveData ();
		}
	}

	//取得被動解鎖狀態
	public bool GetPassiveLocked (int passiveId)
	{
		if (passiveLockDic.ContainsKey (passiveId))
		{
			return passiveLockDic[passiveId];
		}
		return true;
	}

	//做被動解鎖
	public void UnlockPassive (int passiveId)
	{
		Debug.Log ("[RuntimeData] Unlock passive Id : " + passiveId);

		// Known ids are unlocked, saved, and reported through RuntimeDataManager.UpdateUserData
		// with only its sixth flag set. Unknown ids are ignored.
		if (passiveLockDic.ContainsKey (passiveId))
		{
            passiveLockDic[passiveId] = false;
            SaveData();

            RuntimeDataManager.UpdateUserData(false, false, false, false, false, true, false);
        }
	}

	//做資料存取
	public void SaveData ()
	{
		RuntimeData_Passive_SaveData saveData = new RuntimeData_Passive_SaveData ();
		foreach (var kvp in passiveLevelDic)
		{
			saveData.passiveLevelList.Add (new Vec2(kvp.Key, kvp.Value));
		}
		foreach (var kvp in passiveLockDic)
		{
			saveData.passiveLockList.Add (new Vec2(kvp.Key, kvp.Value ? 1 : 0));
		}

		string jsonData = JsonUtility.ToJson (saveData);

		if (!Directory.Exists (Config.RuntimeData_PersistentPath))
			Directory.CreateDirectory(Config.RuntimeData_PersistentPath);

		DataUtils.SaveStringToPath(jsonData, Config.RuntimeData_PersistentPath + "passiveData.bytes");

	}
}

[System.Serializable]
public class RuntimeData_Passive_SaveData 
{
	public List <Vec2> passiveLevelList = new List<Vec2>();
	public List <Vec2> passiveLockList = new List<Vec2>();
}
