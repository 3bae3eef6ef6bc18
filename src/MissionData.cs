/// <summary>
/// Master data row: a step of a mission and the count that completes it.
/// </summary>
public class MissionData
{
	public int no;
	public int stepNo;
	public long require;
}
