/*
 * Holds string identifiers for HUD messages (combo, time up, final lap, race finished, off track,
 * points lost, wrong way and four countdown steps) as static fields that any code can reassign.
 */
using UnityEngine;

public struct HUDMessages {	
	public static string Combo		= "combo";
	public static string TimesUp		= "times_up";
	public static string FinalLap	= "final_lap";
	public static string RaceFinished	= "race_finished";
	public static string OffTrack	= "off_track";
	public static string PointsLost	= "points_lost";
	public static string WrongWay	= "wrong_way";	
	public static string CountDown3	= "count_down3";
	public static string CountDown2	= "count_down2";
	public static string CountDown1	= "count_down1";
	public static string CountDown0	= "count_down0";
}
