/// <summary>
/// 掉落物件表: equipment and passive items, skills and resources in their own lists.
/// </summary>
[System.Serializable]
public class StaticData_LootItemLib
{
	public StaticData_LootItem[] itemList = new StaticData_LootItem[0];
	public StaticData_LootItem[] itemList_skill = new StaticData_LootItem[0];
	public StaticData_LootItem[] itemList_resource = new StaticData_LootItem[0];

	public StaticData_LootItem GetLootItemById(int id)
	{
		StaticData_LootItem[][] lists = new StaticData_LootItem[][] { itemList, itemList_skill, itemList_resource };
		for (int i = 0; i < lists.Length; i++)
		{
			for (int j = 0; j < lists[i].Length; j++)
			{
				if (lists[i][j].itemId == id)
					return lists[i][j];
			}
		}
		return null;
	}
}
