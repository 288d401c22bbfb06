/// <summary>
/// Holds only a nested on/off state, valued 0 and 1, for crowd sound.
/// </summary>
public class CrowdBehaviour
{
	public enum CrowdSoundState
	{
		DISABLED = 0,
		ENABLED = 1
	}
}
