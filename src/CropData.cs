/// <summary>
/// Master data row: a crop of the farm.
/// </summary>
public class CropData
{
	public int no;
	public string name;
}
