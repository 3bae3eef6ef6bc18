using System.Collections.Generic;

/// <summary>
/// An explore space machine the player has built, with the minerals it holds.
/// </summary>
public class UserExploreSpaceMachineData
{
	public int no;
	public int level;
	public int floor;
	public float posX;
	public float posY;
	public float posZ;
	public List<UserExplorerMineralData> collectList = new List<UserExplorerMineralData>();
}
