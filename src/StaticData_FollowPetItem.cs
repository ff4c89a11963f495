/// <summary>
/// One entry of the follow-pet table, identified by petId.
/// </summary>
[System.Serializable]
public class StaticData_FollowPetItem
{
	public int petId;
}
