/// <summary>
/// Master data row: a farmer (also the row of the alien farmer and farm space-machine tables).
/// </summary>
public class FarmerData
{
	public int no;
	public string name;
	public int rating;
	public int maxLevel;
}
