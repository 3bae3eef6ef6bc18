/// <summary>
/// Master data row: a mineral radar level and the gold its level-up costs.
/// </summary>
public class MineralRadarData
{
	public int level;
	public string goldUpgrade;
}
