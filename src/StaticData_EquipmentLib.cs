/// <summary>
/// Equipment table from JSON; GetEquipmentById scans equipList and returns the first match or null.
/// </summary>
[System.Serializable]
public class StaticData_EquipmentLib
{
	public StaticData_EquipItem[] equipList = new StaticData_EquipItem[0];

	public StaticData_EquipItem GetEquipmentById(int id)
	{
		for (int i = 0; i < equipList.Length; i++)
		{
			if (equipList[i].equipId == id)
				return equipList[i];
		}
		return null;
	}
}
