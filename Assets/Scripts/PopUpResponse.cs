/// <summary>
/// The answer PopUpManager sends to the caller of a popup.
/// </summary>
public enum PopUpResponse
{
	PopUp_Done,
	PopUp_Yes,
	PopUp_No
}
