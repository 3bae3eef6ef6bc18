/// <summary>
/// Master data row: a daily mission and the count that completes it.
/// </summary>
public class DayMissionData
{
	public int no;
	public string name;
	public int require;
}
