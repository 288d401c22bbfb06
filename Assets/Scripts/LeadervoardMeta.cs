/// <summary>
/// Holds only a nested choice, valued 0 and 1, between online and local leaderboards.
/// </summary>
public class LeadervoardMeta
{
	public enum LeaderboardType
	{
		Online = 0,
		Local = 1
	}
}
