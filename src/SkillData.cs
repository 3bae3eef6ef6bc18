/// <summary>
/// Master data row: a skill that character charNo can learn: its type and the ability it adds.
/// </summary>
public class SkillData
{
	public int charNo;
	public int skillNo;
	public int skillType;
	public float skillAbility;
}
