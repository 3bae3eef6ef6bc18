/// <summary>
/// The stat that StartMain.SendStats accumulates for a hired character. Space machines report 10
/// (farm) and 13 (explore) as plain numbers, so each group runs character, rare character, machine:
/// farm 8, 9, 10 and explore 11, 12, 13.
/// </summary>
public enum StatsEventType
{
	FARMER = 8,
	FARMER_RARE = 9,
	EXPLORER = 11,
	EXPLORER_RARE = 12,
}
