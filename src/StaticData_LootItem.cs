/// <summary>
/// One loot item: its id, icon name, rarity and isSecrect flag.
/// </summary>
[System.Serializable]
public class StaticData_LootItem
{
	public int itemId;
	public string iconName;
	public LootItemRareLevel iconRareLv;
	public bool isSecrect;
}
