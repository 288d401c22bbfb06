/*
 * Defines game event names as static strings, and an RREvent subclass whose constructors pass a
 * name, and optionally a data object, to the base constructor.
 */
using UnityEngine;

public class GameEvent : RREvent
{
	public static string START_GAME 					= "Start Game";
	public static string PAUSE_GAME 					= "Pause Game";
	public static string RESUME_GAME 					= "Resume Game";
	
	public static string GAME_WIN						= "Game Win";
	public static string GAME_LOST						= "Game Lost";
	public static string GAME_TIME_UP					= "Game Time Up";
	public static string GAME_FINISHED					= "Game Finished";
	
	/***************/
	/* constructor */
	/***************/	
	public GameEvent(string name) : base(name) { }
	public GameEvent(string name, object data) : base(name, data) { }
	
}
