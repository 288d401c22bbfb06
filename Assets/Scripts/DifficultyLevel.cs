/// <summary>
/// Three difficulty levels valued 0 to 2, easiest first.
/// </summary>
public enum DifficultyLevel
{
	Easy = 0,
	Normal = 1,
	Hard = 2
}
