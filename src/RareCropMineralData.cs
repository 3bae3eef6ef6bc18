/// <summary>
/// Master data row: a rare crop or a rare mineral (one row type for both tables).
/// </summary>
public class RareCropMineralData
{
	public int no;
	public string name;
}
