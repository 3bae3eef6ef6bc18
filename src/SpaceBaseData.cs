/// <summary>
/// Master data row: a space-base level: its load cap (crops and minerals held together) and the material and gold its level-up costs.
/// </summary>
public class SpaceBaseData
{
	public int level;
	public int loadage;
	public int material;
	public int materialCount;
	public string lvUpGold;
}
