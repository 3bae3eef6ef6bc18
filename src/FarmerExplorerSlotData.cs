/// <summary>
/// Master data row: a farmer/explorer slot sold in the shop.
/// </summary>
public class FarmerExplorerSlotData
{
	public int no;
	public int price;
}
