/// <summary>
/// Master data row: a space-ship level and the material and gold its level-up costs.
/// </summary>
public class SpaceShipData
{
	public int level;
	public int material;
	public int materialCount;
	public string lvUpGold;
}
