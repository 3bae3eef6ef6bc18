/// <summary>
/// Master data row: an alien worker sold in the shop (type 1 farmer, 2 explorer).
/// </summary>
public class AlienWorkerData
{
	public int no;
	public int type;
	public int price;
}
