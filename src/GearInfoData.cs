/// <summary>
/// Master data row: a piece of gear (farm or explore).
/// </summary>
public class GearInfoData
{
	public int no;
	public string name;
	public int maxLevel;
}
