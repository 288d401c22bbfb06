/// <summary>
/// The screen families a layout is made for. The game sets ANDROID; the screens also test the
/// others, which nothing sets.
/// </summary>
public enum UIType
{
	ANDROID,
	IPHONE,
	IPHONE4,
	IPHONE_SD,
	IPHONE_HD,
	IPHONE_UI,
	IPHONE_UI_RETINA,
	IPHONE_RETINA,
	RETINA,
	RETINA_IPHONE_UI,
	IPAD,
	IPAD_UI,
	IPAD_RETINA
}
