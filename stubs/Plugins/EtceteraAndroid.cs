// Stand-in for the Etcetera native alert plugin (EtceteraAndroid.showAlert and its event manager
// EtceteraAndroidManager). No dialog is drawn: showAlert keeps the open alert, and the host
// answers it with one of its button labels through answerAlert.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	internal static void RaiseAlertButtonClicked(string label)
	{
		if (alertButtonClickedEvent != null)
			alertButtonClickedEvent(label);
	}
}

public static class EtceteraAndroid
{
	private static bool alertOpen;
	private static string alertPositiveButton;
	private static string alertNegativeButton;

	// Opens the alert; an alert already open is replaced by the new one.
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		alertOpen = true;
		alertPositiveButton = positiveButton;
		alertNegativeButton = negativeButton;
		UnityEngine.Debug.Log("EtceteraAndroid: alert \"" + Clean(title) + "\": \"" + Clean(message) + "\" [" + positiveButton + "] [" + negativeButton + "]");
	}

	// The host presses the open alert's button with that label (any case): the alert closes and
	// alertButtonClickedEvent gets the button's own label. False when no alert is open or no
	// button has that label.
	public static bool answerAlert(string label)
	{
		if (!alertOpen || label == null)
			return false;

		string wanted = label.Trim();
		string pressed = null;
		if (Matches(alertPositiveButton, wanted))
			pressed = alertPositiveButton;
		else if (Matches(alertNegativeButton, wanted))
			pressed = alertNegativeButton;

		if (pressed == null)
		{
			UnityEngine.Debug.Log("EtceteraAndroid: the alert has no button \"" + wanted + "\"");
			return false;
		}

		alertOpen = false;
		alertPositiveButton = null;
		alertNegativeButton = null;
		UnityEngine.Debug.Log("EtceteraAndroid: alert answered \"" + pressed + "\"");
		EtceteraAndroidManager.RaiseAlertButtonClicked(pressed);
		return true;
	}

	// A button without a label is not shown, so it cannot be pressed.
	private static bool Matches(string button, string wanted)
	{
		return !string.IsNullOrEmpty(button) && string.Equals(button, wanted, StringComparison.OrdinalIgnoreCase);
	}

	private static string Clean(string text)
	{
		return text == null ? "" : text.Trim();
	}
}
