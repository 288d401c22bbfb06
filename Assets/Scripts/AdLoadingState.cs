/// <summary>
/// States of an ad load: none, in progress, or its result.
/// </summary>
public enum AdLoadingState
{
	NotAds,
	AdLoading,
	AdLoaded,
	AdNotLoaded
}
