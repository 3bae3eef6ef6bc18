/// <summary>
/// Master data row: an enchant level: its success rate and price.
/// </summary>
public class EnchantData
{
	public int level;
	public float rate;
	public int price;
}
