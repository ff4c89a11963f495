/// <summary>
/// One talent map entry, identified only by talentMapId.
/// </summary>
[System.Serializable]
public class StaticData_TalentMapItem
{
	public int talentMapId;
}
