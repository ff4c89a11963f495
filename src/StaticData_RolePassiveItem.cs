/// <summary>
/// One passive: its id, item flag, star cap and loot item link.
/// </summary>
[System.Serializable]
public class StaticData_RolePassiveItem
{
	public int passiveId;
	public bool isItemPassive;
	public int maxStar;
	// 掉落物件Id
	public int passiveResId;
}
