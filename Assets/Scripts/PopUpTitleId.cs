/// <summary>
/// Each name is also a toggle state of the popup's title control.
/// </summary>
public enum PopUpTitleId
{
	PopUp_Title_Exit,
	PopUp_Title_Locked,
	PopUp_Title_Tip,
	PopUp_Title_Erase,
	PopUp_Title_Position,
	PopUp_Title_Unlocked,
	PopUp_Title_LeaderBoard
}
