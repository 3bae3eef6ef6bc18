/// <summary>
/// A mission's progress (count as decimal text), cleared step and clear flag.
/// </summary>
public class UserMissionData
{
	public int no;
	public string count = "0";
	public int stepNo;
	public int clear;
}
