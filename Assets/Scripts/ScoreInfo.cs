/// <summary>
/// Pairs a user name with its score as a long.
/// </summary>
class ScoreInfo
{
	public string userName;
	public long userScore;

	public ScoreInfo (string nameToSet, long scoreToSet)
	{
		userName = nameToSet;
		userScore = scoreToSet;
	}
}
