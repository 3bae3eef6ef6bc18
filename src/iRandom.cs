/// <summary>
/// Integer random numbers from DataManager's shared generator.
/// </summary>
public class iRandom
{
	// min included, max excluded; an empty range (max <= min) gives min, so Range(1, 1) is 1
	public static int Range(int min, int max)
	{
		if (max <= min)
		{
			return min;
		}
		return DataManager.random.Next(min, max);
	}
}
