/// <summary>
/// Which way a fade runs: in or out.
/// </summary>
public enum FadeDirection
{
	FadeIn,
	FadeOut
}
