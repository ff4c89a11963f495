/*
 * Holds the player's soul count and stores it as JSON in worldData.bytes. Init resets the count
 * and loads the file if one exists, SetCurSoul changes the count and saves it when asked, and
 * SaveData writes it through the serializable wrapper.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Persistent world state: the souls the player holds, saved to worldData.bytes.
/// </summary>
public class RuntimeData_WorldData
{
	public int curSoul;

	public RuntimeData_WorldData()
	{
	}

	public void InitRuntimeData_WorldData ()
	{
		// The reset comes first, so when no file exists the count is 0 rather than any earlier
		// value.
		curSoul = 0;
		if (File.Exists(Config.RuntimeData_PersistentPath + "worldData.bytes"))
		{
			byte[] byteArray = File.ReadAllBytes(Config.RuntimeData_PersistentPath + "worldData.bytes");

			var resp = DataUtils.GetString(byteArray);
			RuntimeData_WorldData_SaveData saveData = JsonUtility.FromJson(resp, typeof(RuntimeData_WorldData_SaveData)) as RuntimeData_WorldData_SaveData;
			curSoul = saveData.curSoul;
		}
	}

	public void SetCurSoul (int value, bool isSave)
	{
		curSoul = value;
		if (isSave)
			SaveData ();
	}

	//做資料存取
	public void SaveData ()
	{
		RuntimeData_WorldData_SaveData saveData = new RuntimeData_WorldData_SaveData ();
		saveData.curSoul = curSoul;

		string jsonData = JsonUtility.ToJson (saveData);

		DataUtils.SaveStringToPath(jsonData, Config.RuntimeData_PersistentPath + "worldData.bytes");
	}
}

/// <summary>
/// This wrapper is what JsonUtility writes and reads, and its field name curSoul is the JSON key.
/// </summary>
[System.Serializable]
public class RuntimeData_WorldData_SaveData
{
	public int curSoul;
}
