using UnityEngine;

/// <summary>
/// Ends the replay: a new touch anywhere skips it, and Recorder sends Skip when its playback runs
/// out. The race controller then leaves for the race results, once.
/// </summary>
public class TouchToSkip : MonoBehaviour
{
	private bool skipped = false;
	
	void Update()
	{
		for(int i = 0 ; i < Input.touchCount ; i++)
		{
			if(Input.GetTouch(i).phase == TouchPhase.Began)
			{
				Skip();
				return;
			}
		}
	}
	
	void Skip()
	{
		if(skipped)
		{
			return;
		}
		skipped = true;
		GameController.GetInstance().SendMessage("OnReplayEnd");
	}
}
