/// <summary>
/// Distinguishes the lite build of the app from the full one.
/// </summary>
public enum AppType
{
	LiteVersion,
	FullVerion
}
