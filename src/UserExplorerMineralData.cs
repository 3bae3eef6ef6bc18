/// <summary>
/// A mineral an explorer or an explore space machine holds.
/// </summary>
public class UserExplorerMineralData
{
	public int no;
	public int type;
	public int count;
}
