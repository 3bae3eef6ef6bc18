/// <summary>
/// Master data row: a mission's description.
/// </summary>
public class MissionInfoData
{
	public int no;
	public string name;
}
