/// <summary>
/// Master data row: an O2 defecator level and the material and gold its level-up costs.
/// </summary>
public class O2DefecatorData
{
	public int level;
	public int material;
	public int materialCount;
	public string lvUpGold;
}
