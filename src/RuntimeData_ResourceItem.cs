/*
 * Tracks how many of each resource item the player holds, keyed by the resource entries of the
 * loot library and stored as id/count pairs in resourceData.bytes. Counts missing from the save
 * start at 0. Ids outside the library can be neither read nor added to.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class RuntimeData_ResourceItem 
{
	public Dictionary <int, int> resourceCount = new Dictionary<int, int>();

	public RuntimeData_ResourceItem()
	{
	}

	public void InitRuntimeData_ResourceItem ()
	{
		resourceCount.Clear ();

		RuntimeData_ResourceItem_SaveData saveData = null;
		if (File.Exists(Config.RuntimeData_PersistentPath + "resourceData.bytes"))
		{
			byte[] byteArray = File.ReadAllBytes(Config.RuntimeData_PersistentPath + "resourceData.bytes");
			var resp = DataUtils.GetString(byteArray);
			object tempData = JsonUtility.FromJson(resp, typeof(RuntimeData_ResourceItem_SaveData));
			saveData = tempData as RuntimeData_ResourceItem_SaveData;
		}
		
        for (int i = 0; i < StaticDataManager.lootItemLib.itemList_resource.Length; i ++)
        {
			int id = StaticDataManager.lootItemLib.itemList_resource [i].itemId;
			int count = 0;
			if (saveData != null)
			{
				for (int j=0; j<saveData.resourceCountList.Count; j++)
				{
					if (id == saveData.resourceCountList[j].x)
					{
						count = saveData.resourceCountList [j].y;
						break;
					}
				}
			}
			resourceCount.Add (id, count);
		}
	}

	public int GetResourceCount (int itemId)
	{
		if (resourceCount.ContainsKey (itemId))
			return resourceCount [itemId];
		return 0;
	}

	//增加資源數量
	public void AddResource (int itemId, int itemCount)
	{
		// No bounds are applied, so a negative itemCount lowers the count and can take it below
		// zero. Unknown ids change nothing and skip the save.
		if (resourceCount.ContainsKey (itemId))
		{
			resourceCount[itemId] += itemCount;
			SaveData ();
		}
	}

	public void AddResource (List <Vec2> itemList)
	{
		// Unknown ids in the batch are skipped one by one, and the file is written once at the end
		// even if nothing changed. For example, with id 7 known, the list [(7, 3), (7, 2)] raises
		// its count by 5.
		for (int i=0; i<itemList.Count; i++)
		{
			if (resourceCount.ContainsKey (itemList[i].x))
				resourceCount[itemList[i].x] += itemList[i].y;
		}
		SaveData ();
	}

	//做資料存取
	public void SaveData ()
	{
		RuntimeData_ResourceItem_SaveData saveData = new RuntimeData_ResourceItem_SaveData ();

		foreach (var kvp in resourceCount)
		{
			saveData.resourceCountList.Add (new Vec2(kvp.Key, kvp.Value));
		}

		string jsonData = JsonUtility.ToJson (saveData);

		if (!Directory.Exists (Config.RuntimeData_PersistentPath))
			Directory.CreateDirectory(Config.RuntimeData_PersistentPath);

		DataUtils.SaveStringToPath(jsonData, Config.RuntimeData_PersistentPath + "resourceData.bytes");

	}
}

[System.Serializable]
public class RuntimeData_ResourceItem_SaveData 
{
	public List <Vec2> resourceCountList = new List<Vec2>();
}
