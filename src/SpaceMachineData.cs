/// <summary>
/// Master data row: a space machine sold in the shop (type 1 farm, 2 explore).
/// </summary>
public class SpaceMachineData
{
	public int no;
	public int type;
	public int price;
}
