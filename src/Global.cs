/// <summary>
/// Game-wide enums shared by the managers.
/// </summary>
public class Global
{
	//캐릭터 아웃 타입
	public enum CHARACTER_OUT_TYPE
	{
		FARMER = 1,
		EXPLORER = 2,
	}
}
