/// <summary>
/// Master data row: a mineral made by mixing others.
/// </summary>
public class MixMineralData
{
	public int no;
	public string name;
}
