/// <summary>
/// Talent map table loaded from talentMapLib.json; it holds only the list.
/// </summary>
[System.Serializable]
public class StaticData_TalentMapLib
{
	public StaticData_TalentMapItem[] talentMapList = new StaticData_TalentMapItem[0];
}
