/// <summary>
/// 语言表: one text a key.
/// </summary>
[System.Serializable]
public class StaticData_LanguageLib
{
	public StaticData_LanguageItem[] languageList = new StaticData_LanguageItem[0];

	// A key missing from the table shows as the key itself.
	public string GetLanaguage(string key)
	{
		for (int i = 0; i < languageList.Length; i++)
		{
			if (languageList[i].key == key)
				return languageList[i].value;
		}
		return key;
	}
}
