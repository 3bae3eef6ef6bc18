/// <summary>
/// A day mission's progress (count as decimal text) and clear flag.
/// </summary>
public class UserDayMissionData
{
	public int no;
	public string count = "0";
	public int clear;
}
