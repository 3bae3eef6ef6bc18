/// <summary>
/// A farm space machine the player has built.
/// </summary>
public class UserFarmSpaceMachineData
{
	public int no;
	public int level;
	public int floor;
	public float posX;
	public float posY;
	public float posZ;
}
