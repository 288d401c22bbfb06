using UnityEngine;

public class PauseMenuController : UIController
{
}
