/// <summary>
/// Master data row: what a skill type does (farmer and explorer skill tables).
/// </summary>
public class SkillInfoData
{
	public int skillType;
	public string name;
}
