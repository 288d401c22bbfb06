/*
 * Holds string keys for game messages such as time up, wrong way, combo, bonus and drift-only, as
 * assignable static fields.
 */
using UnityEngine;

public struct MessageKey {	
	public static string TIME_UP		= "Time_Up";
	public static string GAME_FINISH	= "Game_Finished";	
	public static string WRONG_WAY		= "Wrong_Way";
	public static string OFF_TRACK		= "Off_Track";
	public static string POINT_LOST		= "Point_Lost";
	public static string COMBO			= "Combo";
	public static string BONUS			= "Bonus";	
	public static string DRIFT_ONLY		= "Drift_Only";
}
