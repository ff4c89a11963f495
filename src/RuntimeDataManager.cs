/*
 * Keeps one static instance of each runtime data part and initializes all of them together in
 * InitRuntimeData. UpdateUserData pairs its seven flags by position with saveFiles. It reads each
 * flagged file that exists under Config.RuntimeData_PersistentPath and sends them all in one
 * PlayFab request keyed by file name. Success and failure only write to the log.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Holds every runtime part of the player's progress and sends their saves to the cloud.
/// </summary>
public class RuntimeDataManager
{
	public static RuntimeData_ResourceItem resouceItemData = new RuntimeData_ResourceItem();
	public static RuntimeData_Equipments equipData = new RuntimeData_Equipments();
	public static RuntimeData_Passive passiveData = new RuntimeData_Passive();
	public static RuntimeData_Pet petData = new RuntimeData_Pet();
	public static RuntimeData_Talent talentData = new RuntimeData_Talent();
	public static RuntimeData_WorldData worldData = new RuntimeData_WorldData();
	public static RuntimeData_CombatField combatFieldData = new RuntimeData_CombatField();

	// The save files in the order of UpdateUserData's flags.
	static readonly string[] saveFiles = new string[]
	{
		"talentData.bytes", "worldData.bytes", "equipmentData.bytes", "resourceData.bytes",
		"petData.bytes", "passiveData.bytes", "lastServerTime.bytes",
	};

	public static void InitRuntimeData()
	{
		resouceItemData.InitRuntimeData_ResourceItem();
		equipData.InitRuntimeData_Equipments();
		passiveData.InitRuntimeData_Equipments();
		petData.InitRuntimeData_Pet();
		talentData.InitRuntimeData_Talent();
		worldData.InitRuntimeData_WorldData();
		combatFieldData.InitRuntimeData_CombatField();
	}

	// 上传存档: each flag sends the saved file of its part
	public static void UpdateUserData(bool talent, bool world, bool equipment, bool resource, bool pet, bool passive, bool lastGiftTime)
	{
		// The flag order must match saveFiles. For example, UpdateUserData(false, true, false,
		// false, false, false, false) sends only worldData.bytes.
		bool[] flags = new bool[] { talent, world, equipment, resource, pet, passive, lastGiftTime };
		Dictionary<string, string> data = new Dictionary<string, string>();
		for (int i = 0; i < flags.Length; i++)
		{
			string path = Config.RuntimeData_PersistentPath + saveFiles[i];
			// A flagged part whose file does not exist yet is left out of the request.
			if (flags[i] && File.Exists(path))
				data.Add(saveFiles[i], DataUtils.GetString(File.ReadAllBytes(path)));
		}
		// When no file is found, no request is made and neither callback runs.
		if (data.Count == 0)
			return;
		UpdateUserDataRequest request = new UpdateUserDataRequest { Data = data };
		PlayFabClientAPI.UpdateUserData(request, OnUpdateUserDataSuccess, OnUpdateUserDataFailed);
	}

	static void OnUpdateUserDataSuccess(UpdateUserDataResult result)
	{
		Debug.Log("User data updated");
	}

	static void OnUpdateUserDataFailed(PlayFabError error)
	{
		Debug.LogError(error.Error);
	}
}
