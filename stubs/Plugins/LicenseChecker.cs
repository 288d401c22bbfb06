// Stand-in for the Android licence verification plugin (LicenseChecker.StartChecking and the
// CheckLVL success event). The licence server here always refuses: a check is asked for, logged
// with the refusal, and the success event is never raised.
using System;

public static class CheckLVL
{
	// Raised by a licence server that accepts; this one never does.
#pragma warning disable 0067
	public static event Action<string> licenseCheckedSuccessfulEvent;
#pragma warning restore 0067
}

public static class LicenseChecker
{
	public static void StartChecking()
	{
		UnityEngine.Debug.Log("LicenseChecker: licence check sent to the licence server: refused (NOT_LICENSED)");
	}
}
