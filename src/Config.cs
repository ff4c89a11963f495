/*
 * Static game settings: save paths built on Application.persistentDataPath, loot and upgrade
 * limits, the equipment, types and passives unlocked at the start, prices for the other types, and
 * version strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config
{
	/// <summary>
	/// Read on each access, so it follows Application.persistentDataPath as set at the time of the
	/// call.
	/// </summary>
	public static string PersistentPath { get { return Application.persistentDataPath; } }
	// 玩家存档目录, callers append the file name
	public static string RuntimeData_PersistentPath { get { return PersistentPath + "/runtimeData/"; } }

	// 掉落物件的随机属性数量 (2,5)
	public static Vec2 LOOT_ATTRPASSIVECOUNTRANGE = new Vec2(2, 5);
	// 装备强化等级上限 10
	public static int EQUIPMENT_UPGRADELEVEL_CAP = 10;

	/// <summary>
	/// The four types missing from this list are exactly the four keys of EQUIPMENT_UNLOCKPRICE.
	/// </summary>
	public static EnumDefine.ENUM_EquipType[] EQUIPMENTTYPE_INITUNLOCK = new EnumDefine.ENUM_EquipType[]
	{
		EnumDefine.ENUM_EquipType.E_Weapon_Sword,
		EnumDefine.ENUM_EquipType.E_Weapon_TwoHand,
		EnumDefine.ENUM_EquipType.E_Weapon_Bow,
		EnumDefine.ENUM_EquipType.E_Armor,
	};
	public static int[] EQUIPMENT_INITUNLOCK = new int[] { 3001, 3003, 3004, 3005, 3006, 3007, 3008, 3009 };
	public static int[] PASSIVE_INITUNLOCK = new int[] { 4001 };

	// "PRICETYPE:VALUE": 0 souls, 1 a store product id
	public static Dictionary<EnumDefine.ENUM_EquipType, string> EQUIPMENT_UNLOCKPRICE = new Dictionary<EnumDefine.ENUM_EquipType, string>
	{
		{ EnumDefine.ENUM_EquipType.E_Weapon_Spear, "0:300" },
		{ EnumDefine.ENUM_EquipType.E_Weapon_Staff, "0:500" },
		{ EnumDefine.ENUM_EquipType.E_Weapon_Hammer, "1:9001" },
		{ EnumDefine.ENUM_EquipType.E_Weapon_Dagger, "0:800" },
	};

	/// <summary>
	/// These start empty, and nothing in this class assigns them.
	/// </summary>
	public static string curAPKVer = string.Empty;
	public static string curExcelVer = string.Empty;
	public static string curLevelVer = string.Empty;
}
