/*
 * Exercises the save objects under RuntimeDataManager (equipment, passives, pets, resources,
 * talents and the run's combat-field state) and the time helpers TimeManager and TimeScaleUtils.
 * Most tests change some state and then call the object's own init to read the save back, so a
 * value that survives shows it was written under Config.RuntimeData_PersistentPath. Unknown ids
 * such as 999, 555 and 7777 are fed in to check they are skipped rather than stored. Every test
 * starts from TestGame.Title or Build, since all this state is static and shared.
 */
using System.Collections.Generic;
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

public class ProgressTests
{
	/// <summary>
	/// This is plain concatenation, so the save path must already end in a separator.
	/// </summary>
	static string SavePath(string file)
	{
		return Config.RuntimeData_PersistentPath + file;
	}

	[Fact]
	public void EquipmentUnlocksLevelsUpAndReadsItsSaveBack()
	{
		TestGame.Title();
		RuntimeData_Equipments equip = RuntimeDataManager.equipData;
		// 3001 starts unlocked and 3002 locked; an id missing from the table also reads as locked.
		Assert.False(equip.GetEquipLocked(3001));
		Assert.True(equip.GetEquipLocked(3002));
		Assert.True(equip.GetEquipLocked(999));
		Assert.False(equip.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Armor));
		Assert.True(equip.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Spear));

		List<string> events = new List<string>();
		// The handler reads the level back, so "3001:1:1" shows the level is stored before the
		// event fires. Unknown 999 raises nothing, and unlocking a type raises no unlock event.
		equip.Event_OnLevelUp += (id, level) => events.Add(id + ":" + level + ":" + equip.GetEquipLevel(id));
		equip.Event_OnUnlock += id => events.Add("unlock " + id);
		equip.Equip_LevelUp(3001);
		equip.Equip_LevelUp(999);
		equip.UnlockEquip(3002);
		equip.UnlockEquipType(EnumDefine.ENUM_EquipType.E_Weapon_Staff);
		Assert.Equal(new[] { "3001:1:1", "unlock 3002" }, events);

		// Rereading the save brings back every change made above.
		equip.InitRuntimeData_Equipments();
		Assert.Equal(1, equip.GetEquipLevel(3001));
		Assert.False(equip.GetEquipLocked(3002));
		Assert.False(equip.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Staff));
		Assert.True(equip.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Spear));
	}

	[Fact]
	public void EquipmentLoadClampsLevelsAndForcesInitialUnlocks()
	{
		TestGame.Title();
		Directory.CreateDirectory(Config.RuntimeData_PersistentPath);
		// Type 0 is stored locked and type 3 unlocked; 3001 is at level 12 and 3002 at 4; 7777 is
		// unknown; and the locks are stored as 1 and 2.
		File.WriteAllText(SavePath("equipmentData.bytes"), "{\"equipTypeLockList\":[{\"x\":0,\"y\":1},{\"x\":3,\"y\":0}]," +
			"\"equipLevelList\":[{\"x\":3001,\"y\":12},{\"x\":3002,\"y\":4},{\"x\":7777,\"y\":3}]," +
			"\"equipLockList\":[{\"x\":3001,\"y\":1},{\"x\":3002,\"y\":2}]}");
		RuntimeData_Equipments equip = RuntimeDataManager.equipData;
		equip.InitRuntimeData_Equipments();
		// Level 12 is clamped to the cap on load, a further level-up stays at the cap, and the
		// unknown 7777 is dropped.
		Assert.Equal(Config.EQUIPMENT_UPGRADELEVEL_CAP, equip.GetEquipLevel(3001));
		equip.Equip_LevelUp(3001);
		Assert.Equal(Config.EQUIPMENT_UPGRADELEVEL_CAP, equip.GetEquipLevel(3001));
		Assert.Equal(4, equip.GetEquipLevel(3002));
		Assert.False(equip.equipLevelDic.ContainsKey(7777));
		// a stored 1 on an initial unlock is overridden; only a stored 1 locks
		Assert.False(equip.GetEquipLocked(3001));
		Assert.False(equip.GetEquipLocked(3002));
		Assert.False(equip.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Sword));
		Assert.False(equip.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Spear));
	}

	/// <summary>
	/// 4001 starts unlocked and 4002 locked; 4003 has no level entry at all and still reads as
	/// locked.
	/// </summary>
	[Fact]
	public void PassivesTrackItemPassivesOnlyAndStopAtMaxStar()
	{
		TestGame.Title();
		RuntimeData_Passive passive = RuntimeDataManager.passiveData;
		Assert.False(passive.GetPassiveLocked(4001));
		Assert.True(passive.GetPassiveLocked(4002));
		Assert.False(passive.passiveLevelDic.ContainsKey(4003));
		Assert.True(passive.GetPassiveLocked(4003));

		passive.UnlockPassive(4002);
		for (int i = 0; i < 5; i++)
			passive.Passive_LevelUp(4001);
		// Five level-ups stop at 3, the highest star.
		Assert.Equal(3, passive.GetPassiveLevel(4001));

		// The passive object rereads its save through InitRuntimeData_Equipments; both the unlock
		// and the level come back.
		passive.InitRuntimeData_Equipments();
		Assert.False(passive.GetPassiveLocked(4002));
		Assert.Equal(3, passive.GetPassiveLevel(4001));
	}

	[Fact]
	public void PetsUnlockAndKeepTheFollowPet()
	{
		TestGame.Title();
		RuntimeData_Pet pet = RuntimeDataManager.petData;
		Assert.True(pet.GetPetLocked(5001));
		Assert.Equal(0, pet.curFollowPetId);
		// The follow pet is set to 5002 while 5002 stays locked, and the reread keeps both that id
		// and the lock.
		pet.curFollowPetId = 5002;
		pet.UnlockPet(5001);
		pet.InitRuntimeData_Pet();
		Assert.False(pet.GetPetLocked(5001));
		Assert.True(pet.GetPetLocked(5002));
		Assert.Equal(5002, pet.curFollowPetId);
	}

	[Fact]
	public void ResourcesAddOneOrAListSkippingUnknownIds()
	{
		TestGame.Title();
		RuntimeData_ResourceItem res = RuntimeDataManager.resouceItemData;
		// 5 then 2 give 7 for 1401001. 999 is dropped both alone and inside the list, with no key
		// made for it, while the other list entries still apply.
		res.AddResource(1401001, 5);
		res.AddResource(999, 5);
		res.AddResource(new List<Vec2> { new Vec2(1401001, 2), new Vec2(999, 1), new Vec2(1401002, 3) });
		res.InitRuntimeData_ResourceItem();
		Assert.Equal(7, res.GetResourceCount(1401001));
		Assert.Equal(3, res.GetResourceCount(1401002));
		Assert.Equal(0, res.GetResourceCount(999));
		Assert.False(res.resourceCount.ContainsKey(999));
	}

	[Fact]
	public void TalentsLevelUpAndSaveWithTheAppVersion()
	{
		TestGame.Title();
		RuntimeData_Talent talent = RuntimeDataManager.talentData;
		List<string> events = new List<string>();
		talent.Event_OnLevelUp += (id, level) => events.Add(id + ":" + level);
		// Two level-ups raise "6002:1" and "6002:2"; 999 raises nothing. The save also carries the
		// app version string.
		talent.Talent_LevelUp(6002);
		talent.Talent_LevelUp(6002);
		talent.Talent_LevelUp(999);
		Assert.Equal(new[] { "6002:1", "6002:2" }, events);
		Assert.Contains("\"apkVersion\":\"1_0_0\"", File.ReadAllText(SavePath("talentData.bytes")));
		talent.InitRuntimeData_Talent();
		Assert.Equal(2, talent.GetTalentLv(6002));
		// A talent that was never raised reads 0.
		Assert.Equal(0, talent.GetTalentLv(6001));
	}

	[Fact]
	public void CloudSaveSendsTheChosenParts()
	{
		TestGame.Title();
		// Writes 5 souls and the talent save, then clears the recorded cloud data, so only what
		// follows is seen.
		RuntimeDataManager.worldData.SetCurSoul(5, true);
		RuntimeDataManager.talentData.SaveData();
		PlayFabClientAPI.UserData.Clear();
		// Of the seven flags only the second is true, so only worldData.bytes is sent; the
		// completion log arrives once frames run.
		RuntimeDataManager.UpdateUserData(false, true, false, false, false, false, false);
		Assert.Equal(new[] { "worldData.bytes" }, PlayFabClientAPI.UserData.Keys);
		Assert.Contains("\"curSoul\":5", PlayFabClientAPI.UserData["worldData.bytes"]);
		TestGame.Run();
		Assert.Contains("User data updated", TestGame.Logs);

		// the equipment unlock sends the equipment save
		RuntimeDataManager.equipData.UnlockEquip(3002);
		// UserData is not cleared again, so worldData.bytes is still among the keys; the check is
		// only that the talent save was not sent with the equipment save.
		Assert.Contains("equipmentData.bytes", PlayFabClientAPI.UserData.Keys);
		Assert.DoesNotContain("talentData.bytes", PlayFabClientAPI.UserData.Keys);
	}

	/// <summary>
	/// Reset rebuilds the run from the current unlocks: counts are zeroed, kill/death rows are
	/// cleared, there are four themes, the weapon, armor and passive pools hold only unlocked
	/// items, and there are two skills. curAttrPassiveCount is only checked to fall from 2 to 4.
	/// </summary>
	[Fact]
	public void RunStateResetsFromTheUnlocksAndKeepsItsRecords()
	{
		TestGame.Title();
		RuntimeData_CombatField run = RuntimeDataManager.combatFieldData;
		run.OnPlayerKillRole(1);
		run.curFoodLootCount = 3;
		run.ResetRuntimeData_CombatField();
		Assert.Equal(0, run.curFoodLootCount);
		Assert.Equal(4, run.themeList.Count);
		Assert.Empty(run.kdData);
		Assert.Equal(new[] { 1091001, 1092001, 1093001 }, run.okWeaponList.ConvertAll(i => i.itemId));
		Assert.Equal(new[] { 1098001 }, run.okArmorList.ConvertAll(i => i.itemId));
		Assert.Equal(new[] { 1201001 }, run.okPassiveList.ConvertAll(i => i.itemId));
		Assert.Equal(2, run.okSkillList.Count);
		Assert.InRange(run.curAttrPassiveCount, 2, 4);

		// 1091002 starts hidden in secretDic, a static shared by every run object. Releasing it
		// frees it, and releasing the unknown 555 makes no entry.
		Assert.True(run.IsLootItemInSecret(1091002));
		Assert.False(run.IsLootItemInSecret(1091001));
		run.ReleaseLootItemSecret(1091002);
		run.ReleaseLootItemSecret(555);
		Assert.False(run.IsLootItemInSecret(1091002));
		Assert.False(RuntimeData_CombatField.secretDic.ContainsKey(555));

		run.OnPlayerKillRole(7);
		run.OnPlayerKillRole(7);
		run.OnPlayerBeKilledByRole(7);
		run.OnPlayerBeKilledByRole(8);
		// Rows are kept per enemy id in first-seen order: 7 was killed twice and killed the player
		// once, and 8 only killed the player, so there are 2 rows.
		Assert.Equal(2, run.kdData.Count);
		Assert.Equal(2, run.kdData[0].killCount);
		Assert.Equal(1, run.kdData[0].bekilledCount);
		Assert.Equal(0, run.kdData[1].killCount);

		// Souls add up: 3 + 4 = 7.
		run.OnMainplayerGetSoul(3);
		run.OnMainplayerGetSoul(4);
		Assert.Equal(7, run.mainPlayerGetSoul);
		run.UnlockEquip(3002);
		// A repeated unlock is kept once.
		run.UnlockEquip(3002);
		Assert.Single(run.unlockedEquipList);
		Assert.True(run.GetEquipUnlocked(3002));
		Assert.False(run.GetEquipUnlocked(3001));

		// After the spear type and passive 4002 are unlocked, a reset hides 1091002 again and adds
		// their items, 1094001 and 1201002, to the pools.
		RuntimeDataManager.equipData.UnlockEquipType(EnumDefine.ENUM_EquipType.E_Weapon_Spear);
		RuntimeDataManager.passiveData.UnlockPassive(4002);
		run.ResetRuntimeData_CombatField();
		Assert.True(run.IsLootItemInSecret(1091002));
		Assert.Contains(run.okWeaponList, i => i.itemId == 1094001);
		Assert.Contains(run.okPassiveList, i => i.itemId == 1201002);
	}

	/// <summary>
	/// TimeManager's scale and delta time, then TimeScaleUtils' priority rule: a mission-finished
	/// request holds against a later default one and lapses by itself.
	/// </summary>
	[Fact]
	public void TimeScalesAndRestoresOnItsOwn()
	{
		TestGame.Build();
		Host.RunFrame(0.1f);
		// Scale 0.5 for 1 s, so a 0.1 s frame gives deltaTime 0.05; after ten more frames (1.1 s
		// in all), scale and delta are back to 1 and 0.1.
		TimeManager.SetTimeScale(0.5f, 1f);
		Host.RunFrame(0.1f);
		Assert.Equal(0.05f, TimeManager.deltaTime, 4);
		for (int i = 0; i < 10; i++)
			Host.RunFrame(0.1f);
		Assert.Equal(1f, TimeManager.timeScale);
		Assert.Equal(0.1f, TimeManager.deltaTime, 4);

		TimeScaleUtils.Update();
		// 0.2 holds over the later 0.7 and is still on at 0.5 s; by 1.1 s it has ended, leaving
		// scale 1 and priority 0.
		TimeScaleUtils.ScaleTime(0.2f, 1f, TimeScaleUtils.MISSIONFINISHED_PIORITY);
		TimeScaleUtils.ScaleTime(0.7f, 1f, TimeScaleUtils.DEFAULT_PIORITY);
		Assert.Equal(0.2f, Time.timeScale);
		Host.RunFrame(0.5f);
		TimeScaleUtils.Update();
		Assert.Equal(0.2f, Time.timeScale);
		Host.RunFrame(0.6f);
		TimeScaleUtils.Update();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, TimeScaleUtils.curScalePiority);
	}

	/// <summary>
	/// A null URL only logs. With the server, a missing saved time means a gift; SetLastNewGiftTime
	/// clears the flag and, once frames run, writes lastServerTime.bytes.
	/// </summary>
	[Fact]
	public void DailyGiftAsksTheTimeServer()
	{
		TestGame.Build();
		Host.RunFrame();
		TimeManager.timeURL = null;
		TimeManager.ResetIsNewGift();
		Assert.Contains("Cant get server time : url is null", TestGame.Logs);

		TimeManager.timeURL = TestGame.Server.Address + ContentServer.TimePath;
		TimeManager.ResetIsNewGift();
		TestGame.Run();
		Assert.True(TimeManager.isNewGift);

		// After the time is saved, asking again the same day gives no gift.
		TimeManager.SetLastNewGiftTime();
		Assert.False(TimeManager.isNewGift);
		TestGame.Run();
		Assert.True(File.Exists(SavePath("lastServerTime.bytes")));
		TimeManager.ResetIsNewGift();
		TestGame.Run();
		Assert.False(TimeManager.isNewGift);

		// The saved time is 25 × 3600 × 1000 = 90,000,000 ms before now, so the next query offers
		// the gift again.
		File.WriteAllText(SavePath("lastServerTime.bytes"), (System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 25L * 3600 * 1000).ToString());
		TimeManager.ResetIsNewGift();
		TestGame.Run();
		Assert.True(TimeManager.isNewGift);
	}
}
