using System.Collections.Generic;

/// <summary>
/// A farmer the player owns (prefs user_farmer_{type}_{no} hold its slot).
/// </summary>
public class UserFarmerData
{
	public int no;
	public int type;
	public int rating;
	public int level;
	public int position;
	public int enchant;
	public List<int> skillList = new List<int>();
}
