/// <summary>
/// Serializable role entry; it declares no fields.
/// </summary>
[System.Serializable]
public class StaticData_RoleItem
{
}
