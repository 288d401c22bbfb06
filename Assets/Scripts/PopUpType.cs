/// <summary>
/// Kinds of pop-up: none, plain information, or a yes/no question.
/// </summary>
public enum PopUpType
{
	PopUp_Type_None,
	PopUp_Type_Info,
	PopUp_Type_Yes_No
}
