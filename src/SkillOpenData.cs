/// <summary>
/// Master data row: the character level at which a skill slot opens.
/// </summary>
public class SkillOpenData
{
	public int no;
	public int level;
}
