using System.Collections.Generic;

/// <summary>
/// The alien traces the player has found in one group (groups 1 to 3, traces numbered from 1).
/// </summary>
public class UserAlienTraceData
{
	public int groupNo;
	public List<int> traceList = new List<int>();
}
