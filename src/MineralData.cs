/// <summary>
/// Master data row: a mineral that explorers collect.
/// </summary>
public class MineralData
{
	public int no;
	public string name;
}
