using UnityEngine;

/// <summary>
/// Helpers shared by the screens and the race: screen ratio, child lookup, angles, touch areas and
/// time text.
/// </summary>
public class GameUtil
{
	/// <summary>
	/// How much wider than the 827 design width the screen is at a height of 480.
	/// </summary>
	public static float GetDeltaRatio()
	{
		return CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
	}
	
	/// <summary>
	/// Searches all descendants, inactive ones too, depth first. Null when none has the name.
	/// </summary>
	public static GameObject FindChildByName(GameObject parent, string name)
	{
		foreach(Transform child in parent.transform)
		{
			if(child.name == name)
			{
				return child.gameObject;
			}
			GameObject found = FindChildByName(child.gameObject, name);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Brings the angle within one turn of zero, then clamps it to the range.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if(angle < -360f)
		{
			angle += 360f;
		}
		if(angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}
	
	/// <summary>
	/// The screen rectangle of a shape of the given size around a point seen by the camera; the
	/// scales widen or narrow it around its centre.
	/// </summary>
	public static Rect CreateRectAroundUIShape(Vector3 center, float width, float height, float scaleX, float scaleY, Camera cam)
	{
		Vector3 half = new Vector3(width * scaleX / 2f, height * scaleY / 2f, 0f);
		Vector3 min = cam.WorldToScreenPoint(center - half);
		Vector3 max = cam.WorldToScreenPoint(center + half);
		return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
	}
	
	/// <summary>
	/// Minutes and seconds, "2:05"; with hundredths, "2:05.40".
	/// </summary>
	public static string getFormattedTime(float time, bool showHundredths)
	{
		int wholeSeconds = (int)time;
		string text = (wholeSeconds / 60).ToString() + ":" + (wholeSeconds % 60).ToString("00");
		if(showHundredths)
		{
			text += "." + ((int)((time - wholeSeconds) * 100f)).ToString("00");
		}
		return text;
	}
}
