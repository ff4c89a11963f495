/// <summary>
/// Follow-pet table loaded from followpetLib.json; it holds only the list.
/// </summary>
[System.Serializable]
public class StaticData_FollowPetLib
{
	public StaticData_FollowPetItem[] petList = new StaticData_FollowPetItem[0];
}
