/// <summary>
/// Master data row: the price of reaching a level (type 1 gold, 2 cash).
/// </summary>
public class LevelUpPriceData
{
	public int level;
	public int price;
	public int type;
}
