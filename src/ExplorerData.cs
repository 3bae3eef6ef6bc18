/// <summary>
/// Master data row: an explorer (also the row of the alien explorer and explore space-machine tables).
/// </summary>
public class ExplorerData
{
	public int no;
	public string name;
	public int rating;
	public int maxLevel;
}
