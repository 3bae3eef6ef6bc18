using System.Collections.Generic;

/// <summary>
/// An explorer the player owns, with the minerals it has collected.
/// </summary>
public class UserExplorerData
{
	public int no;
	public int type;
	public int rating;
	public int level;
	public int position;
	public int enchant;
	public List<int> skillList = new List<int>();
	public List<UserExplorerMineralData> collectList = new List<UserExplorerMineralData>();
}
