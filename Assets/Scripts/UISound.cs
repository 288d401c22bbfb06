/// <summary>
/// Interface sounds; each name is the sound's file under Audio/UI.
/// </summary>
public enum UISound
{
	SELECT_SOUND,
	CHANGE_SELECTION_SOUND,
	LOCKED_SOUND,
	POPUP_CLOSE
}
