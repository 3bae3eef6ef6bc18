/// <summary>
/// Master data row: a level of a piece of gear: its ability and the gold the level costs.
/// </summary>
public class GearData
{
	public int no;
	public int level;
	public float ability;
	public int price;
}
