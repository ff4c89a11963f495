/// <summary>
/// One key and value text pair of the language table.
/// </summary>
[System.Serializable]
public class StaticData_LanguageItem
{
	public string key;
	public string value;
}
