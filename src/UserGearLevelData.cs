/// <summary>
/// A farm or explore gear the player has unlocked, with its level.
/// </summary>
public class UserGearLevelData
{
	public int no;
	public int level;
}
