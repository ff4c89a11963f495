/// <summary>
/// Kills and deaths against one role.
/// </summary>
[System.Serializable]
public class RuntimeData_WorldData_KDData
{
	public int roleId;
	public int killCount;
	public int bekilledCount;
}
