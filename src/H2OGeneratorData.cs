/// <summary>
/// Master data row: an H2O generator level and the material and gold its level-up costs.
/// </summary>
public class H2OGeneratorData
{
	public int level;
	public int material;
	public int materialCount;
	public string lvUpGold;
}
