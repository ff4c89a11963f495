/// <summary>
/// Nested enums for scene themes, equipment types and combat attributes. ENUM_EquipType's order
/// matches the equipment upgrade tab order.
/// </summary>
public class EnumDefine
{
	public enum ENUM_SceneThemeType
	{
		E_Graveyard,
		E_Forest,
		E_Cave,
		E_Final,
	}

	public enum ENUM_EquipType
	{
		E_Weapon_Sword,
		E_Weapon_TwoHand,
		E_Weapon_Bow,
		E_Weapon_Spear,
		E_Weapon_Staff,
		E_Weapon_Hammer,
		E_Weapon_Dagger,
		E_Armor,
	}

	public enum ENUM_CombatFieldAttrType
	{
		E_MoveSpeed,
		E_MaxHPValue,
		E_BaseATK,
		E_BaseDEF,
		E_Crit,
		E_Cooldown,
	}
}
