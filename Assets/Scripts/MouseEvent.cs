using UnityEngine;

public class MouseEvent : RREvent
{
	public static string MOUSE_DOWN		= "Mouse Down";
	public static string MOUSE_MOVE		= "Mouse Move";
	public static string MOUSE_UP		= "Mouse Up";
	public static string MOUSE_EXIT		= "Mouse Exit";
	
	public MouseEvent(string name) : base(name) { }
	/// <summary>
	/// The data carries the touch and the control it landed on.
	/// </summary>
	public MouseEvent(string name, object data) : base(name, data) { }
}
