/*
 * Static read-only tables, each starting as an empty instance and replaced by a JSON load.
 * LoadLanguage reads the LanguageLib text asset from Resources. LoadStaticData reads six tables
 * from ExcelData under the persistent path. GameStarter calls LoadLanguage in Start but calls
 * LoadStaticData only in PreloadGameAsset, so until then those six tables stay empty.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// The read-only tables. The language table ships in Resources; the others come from the excel
/// data that the content update unzips under Config.PersistentPath.
/// </summary>
public class StaticDataManager
{
	public static StaticData_LanguageLib languageLib = new StaticData_LanguageLib();
	public static StaticData_PassiveLib passiveLib = new StaticData_PassiveLib();
	public static StaticData_LootItemLib lootItemLib = new StaticData_LootItemLib();
	public static StaticData_EquipmentLib equipmentLib = new StaticData_EquipmentLib();
	public static StaticData_FollowPetLib followpetLib = new StaticData_FollowPetLib();
	public static StaticData_TalentMapLib talentMapLib = new StaticData_TalentMapLib();
	public static StaticData_StoreProductLib storeProductLib = new StaticData_StoreProductLib();

	public static void LoadLanguage()
	{
		// Resources.Load returns null for a missing asset, in which case reading text.bytes on the
		// next line throws.
		TextAsset text = Resources.Load("LanguageLib", typeof(TextAsset)) as TextAsset;
		languageLib = JsonUtility.FromJson(DataUtils.GetString(text.bytes), typeof(StaticData_LanguageLib)) as StaticData_LanguageLib;
	}

	public static void LoadStaticData()
	{
		passiveLib = Load("passiveLib", typeof(StaticData_PassiveLib)) as StaticData_PassiveLib;
		lootItemLib = Load("lootItemLib", typeof(StaticData_LootItemLib)) as StaticData_LootItemLib;
		equipmentLib = Load("equipmentLib", typeof(StaticData_EquipmentLib)) as StaticData_EquipmentLib;
		followpetLib = Load("followpetLib", typeof(StaticData_FollowPetLib)) as StaticData_FollowPetLib;
		talentMapLib = Load("talentMapLib", typeof(StaticData_TalentMapLib)) as StaticData_TalentMapLib;
		storeProductLib = Load("storeProductLib", typeof(StaticData_StoreProductLib)) as StaticData_StoreProductLib;
	}

	static object Load(string name, System.Type type)
	{
		// For example, Load("passiveLib", ...) reads PersistentPath/ExcelData/passiveLib.json. If
		// that file is absent, File.ReadAllBytes throws.
		byte[] bytes = File.ReadAllBytes(Config.PersistentPath + "/ExcelData/" + name + ".json");
		return JsonUtility.FromJson(DataUtils.GetString(bytes), type);
	}
}
