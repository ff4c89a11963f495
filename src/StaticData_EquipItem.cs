/// <summary>
/// One equipment; every array is indexed by level.
/// </summary>
[System.Serializable]
public class StaticData_EquipItem
{
	public int equipId;
	public int itemId;
	public EnumDefine.ENUM_EquipType equipType;
	public string equipName;
	public string equipDes;
	public string lockDes;
	// 掉落地点, 1-based slots
	public int[] equipSpawnLevel = new int[0];
	public int[] baseSpeed = new int[0];
	public int[] baseHP = new int[0];
	public int[] baseAtk = new int[0];
	public int[] baseDef = new int[0];
	public int[] baseCrit = new int[0];
	public int[] baseCooldown = new int[0];
	// null where a level has no skill
	public StaticData_SkillItem[] skillDataList = new StaticData_SkillItem[0];
	// "ITEMID:COUNT;..." one entry a level
	public string[] upgradeMaterialList = new string[0];
}
