/*
 * Stores the level of each talent-map entry, built from the static talent map library and the
 * saved talentData.bytes; levels missing from the save start at 0. Talent_LevelUp raises a level
 * by one, saves the full snapshot, then calls Event_OnLevelUp with the new level. Each save also
 * records Config.curAPKVer in the save file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class RuntimeData_Talent 
{
	public Dictionary <int, int> talentDic = new Dictionary<int, int>();

	// delegate
	public delegate void Delegate_RuntimeDataTalent_OnLevelUp (int id, int level);

	public Delegate_RuntimeDataTalent_OnLevelUp Event_OnLevelUp;

	public RuntimeData_Talent()
	{
	}

	public void InitRuntimeData_Talent ()
	{
		talentDic.Clear ();

		RuntimeData_Talent_SaveData saveData = null;
		if (File.Exists(Config.RuntimeData_PersistentPath + "talentData.bytes"))
		{
			byte[] byteArray = File.ReadAllBytes(Config.RuntimeData_PersistentPath + "talentData.bytes");

			var resp = DataUtils.GetString(byteArray);
			object tempata = JsonUtility.FromJson(resp, typeof(RuntimeData_Talent_SaveData));
			saveData = tempata as RuntimeData_Talent_SaveData;
		}

		int proVer = (saveData == null) ? 0 : Fun.GetInt (saveData.apkVersion);
		int appVer = Fun.GetInt (Config.curAPKVer);

		for (int i = 0; i < StaticDataManager.talentMapLib.talentMapList.Length; i ++)
        {
			int id = StaticDataManager.talentMapLib.talentMapList [i].talentMapId;
			int level = 0;
				
			if (saveData != null) 
			{
				for (int j=0; j<saveData.talentList.Count; j++)
				{
					if (id == saveData.talentList[j].x)
					{
						// The stored level is used without any cap, taking the first pair whose x
						// matches the talent id.
						level = saveData.talentList [j].y;
						break;
					}
				}
			}

			talentDic.Add (id, level);
        }
	}

	public int GetTalentLv (int talentId)
	{
		if (talentDic.ContainsKey (talentId))
			return talentDic[talentId];
		return 0;
	}


	//做天賦等級提升
	public void Talent_LevelUp (int talentId)
	{
		if (talentDic.ContainsKey (talentId))
		{
            // No upper bound is applied here. Unknown ids are ignored, with no save and no event.
            talentDic[talentId] = talentDic[talentId] + 1;
            SaveData();
			if (Event_OnLevelUp != null)
				Event_OnLevelUp (talentId, talentDic[talentId]);
		}
	}

	//做資料存取
	public void SaveData ()
	{
		RuntimeData_Talent_SaveData saveData = new RuntimeData_Talent_SaveData ();
		// The version is written with every snapshot, next to the id/level pairs.
		saveData.apkVersion = Config.curAPKVer;
		foreach (var kvp in talentDic)
		{
			saveData.talentList.Add (new Vec2(kvp.Key, kvp.Value));
		}

		string jsonData = JsonUtility.ToJson (saveData);

		if (!Directory.Exists (Config.RuntimeData_PersistentPath))
			Directory.CreateDirectory(Config.RuntimeData_PersistentPath);

		DataUtils.SaveStringToPath(jsonData, Config.RuntimeData_PersistentPath + "talentData.bytes");
	}
}

[System.Serializable]
public class RuntimeData_Talent_SaveData 
{
	public string apkVersion = string.Empty;
	public List <Vec2> talentList = new List<Vec2>();
}
