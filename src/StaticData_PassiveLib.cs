/// <summary>
/// Passive table loaded from passiveLib.json; GetPassiveById returns the first entry with that
/// passiveId, or null.
/// </summary>
[System.Serializable]
public class StaticData_PassiveLib
{
	public StaticData_RolePassiveItem[] passiveList = new StaticData_RolePassiveItem[0];

	public StaticData_RolePassiveItem GetPassiveById(int id)
	{
		for (int i = 0; i < passiveList.Length; i++)
		{
			if (passiveList[i].passiveId == id)
				return passiveList[i];
		}
		return null;
	}
}
