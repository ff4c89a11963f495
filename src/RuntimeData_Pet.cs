/*
 * Keeps the persistent unlock flag of each follow pet and the id of the pet currently following.
 * The data is loaded from petData.bytes against the static pet list and saved as one snapshot by
 * SaveData. Pets missing from the save start locked, and curFollowPetId falls back to 0 when there
 * is no save.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class RuntimeData_Pet 
{
	public Dictionary <int, bool> petLockDic = new Dictionary<int, bool>();
	public int curFollowPetId;

	public RuntimeData_Pet()
	{
	}

	public void InitRuntimeData_Pet ()
	{
        petLockDic.Clear ();

		RuntimeData_Pet_SaveData saveData = null;
		if (File.Exists(Config.RuntimeData_PersistentPath + "petData.bytes"))
		{
			byte[] byteArray = File.ReadAllBytes(Config.RuntimeData_PersistentPath + "petData.bytes");

			var resp = DataUtils.GetString(byteArray);
			object tempata = JsonUtility.FromJson(resp, typeof(RuntimeData_Pet_SaveData));
			saveData = tempata as RuntimeData_Pet_SaveData;
		}

        for (int i = 0; i < StaticDataManager.followpetLib.petList.Length; i ++)
        {
            int id = StaticDataManager.followpetLib.petList[i].petId;
            bool isLock = true;
			if (saveData != null)
			{
				for (int j=0; j<saveData.petLockList.Count; j++)
				{
					if (id == saveData.petLockList[j].x)
					{
						// The stored y value is turned into the lock flag by Fun.GetBool, keyed by
						// the pet id in x.
						isLock = Fun.GetBool (saveData.petLockList [j].y);
						break;
					}
				}
			}
            petLockDic.Add(id, isLock);
        }

		// curFollowPetId is written to disk only when SaveData runs, so a change to it alone is
		// not saved until the next SaveData call.
		curFollowPetId = 0;
		if (saveData != null)
			curFollowPetId = saveData.curFollowPetId;
	}

	//取得寵物解鎖狀態
	public bool GetPetLocked (int petId)
	{
		if (petLockDic.ContainsKey (petId))
		{
			return petLockDic[petId];
		}
		return true;
	}

	//做寵物解鎖
	public void UnlockPet (int petId)
	{
		Debug.Log ("[RuntimeData] Unlock pet Id : " + petId);

		// Unknown ids are ignored. Unlike equipment and passives, no user-data update follows the
		// save.
		if (petLockDic.ContainsKey (petId))
		{
			petLockDic[petId] = false;
			SaveData ();
		}
	}

	//做資料存取
	public void SaveData ()
	{
		RuntimeData_Pet_SaveData saveData = new RuntimeData_Pet_SaveData ();
		foreach (var kvp in petLockDic)
		{
			saveData.petLockList.Add (new Vec2(kvp.Key, kvp.Value ? 1 : 0));
		}
		saveData.curFollowPetId = curFollowPetId;

		string jsonData = JsonUtility.ToJson (saveData);

		if (!Directory.Exists (Config.RuntimeData_PersistentPath))
			Directory.CreateDirectory(Config.RuntimeData_PersistentPath);

		DataUtils.SaveStringToPath(jsonData, Config.RuntimeData_PersistentPath + "petData.bytes");
	}
}

[System.Serializable]
public class RuntimeData_Pet_SaveData 
{
	public List <Vec2> petLockList = new List<Vec2>();
	public int curFollowPetId;
}
