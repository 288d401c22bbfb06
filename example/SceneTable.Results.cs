// The scene table's race results part: the screen's controller with the name popup of the
// leaderboard offer, placed from its layout and wired to the controller before its Awake.
using UnityEngine;

public static partial class SceneTable
{
	static partial void RaceResults()
	{
		RaceResultsController controller = Script<RaceResultsController>("RaceResults");
		controller.leaderBoardPopUp = Place("Prefabs/UINew/LEADERBOARD_POPUP_827");
	}
}
