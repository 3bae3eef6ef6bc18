/// <summary>
/// Master data row: a level of a science-lab skill: the ability it gives and what the level costs.
/// </summary>
public class ScienceLabData
{
	public int skillType;
	public int skillNo;
	public int level;
	public float ability;
	public int price;
}
