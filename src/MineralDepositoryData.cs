/// <summary>
/// Master data row: a mineral depository level and the gold its level-up costs.
/// </summary>
public class MineralDepositoryData
{
	public int level;
	public string goldUpgrade;
}
