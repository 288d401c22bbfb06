using UnityEngine;

/// <summary>
/// The pause menu of the race. The HUD shows it when the race is paused and hides it again on
/// resume; its resume button sends OnGameResume to the race controller.
/// </summary>
public class PauseMenuController : UIController
{
	private UIButton resumeButton;
	
	public override void Awake()
	{
		playUIMusic = false;
		base.Awake();
		
		resumeButton = GameUtil.FindChildByName(gameObject, "BUTTON_RESUME").GetComponent<UIButton>();
		resumeButton.scriptWithMethodToInvoke = this;
		resumeButton.methodToInvoke = "OnResume";
	}
	
	private void OnResume()
	{
		GameController.GetInstance().SendMessage("OnGameResume", new GameEvent(GameEvent.RESUME_GAME));
	}
}
