/// <summary>
/// A skill's name, description and icon name for UIUtils.GetSkillIconSprite.
/// </summary>
[System.Serializable]
public class StaticData_SkillItem
{
	public string skillName;
	public string skillDes;
	public string skillIcon;
}
