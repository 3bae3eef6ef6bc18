/// <summary>
/// A crop or mineral the player holds.
/// </summary>
public class UserCropMineralData
{
	public int no;
	public int type;
	public int count;
}
