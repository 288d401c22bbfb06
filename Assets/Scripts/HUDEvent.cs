/*
 * RREvent subclass for HUD events whose two constructors only forward name and optional data to
 * the base.
 */
using UnityEngine;

public class HUDEvent : RREvent
{
		
	/*======================*/
	/*    Constructor       */
	/*======================*/	
	public HUDEvent(string name) : base(name) { }
	public HUDEvent(string name, object data) : base(name, data) { }
}
