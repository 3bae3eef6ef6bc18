/// <summary>
/// Master data row: a mineral induce level and the gold its level-up costs.
/// </summary>
public class MineralInduceData
{
	public int level;
	public string goldUpgrade;
}
