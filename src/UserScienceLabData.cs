/// <summary>
/// A science-lab skill the player has learned, with its level.
/// </summary>
public class UserScienceLabData
{
	public int skillType;
	public int skillNo;
	public int skillLv;
}
