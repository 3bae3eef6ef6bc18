/// <summary>
/// Master data row: the price of learning a skill in a slot.
/// </summary>
public class SkillPriceData
{
	public int no;
	public int price;
}
