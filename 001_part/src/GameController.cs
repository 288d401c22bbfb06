using UnityEngine;
using System.Collections;

public class GameController : UIController
{
	public ArrayList IntroPointList = new ArrayList();
	public ArrayList ReplayPointList = new ArrayList();
	public ArrayList LapPointList = new ArrayList();
	public GameObject PlayerStartGO;
	public GameObject lapGo;
	public int TotalScore;
	public GameState GameCurrentState;
	public static GameController GetInstance() { throw new System.NotImplementedException(); }
	public void AddReplayPoint(GameObject go) { throw new System.NotImplementedException(); }
	public void AddIntroPoint(GameObject go) { throw new System.NotImplementedException(); }
	public void AddSpawnPoint(GameObject go) { throw new System.NotImplementedException(); }
	public void AddLapPoint(GameObject go) { throw new System.NotImplementedException(); }
	public void SetPlayer(carController player, Transform playerTransform) { throw new System.NotImplementedException(); }
	public carController GetPlayer() { throw new System.NotImplementedException(); }
	public void ResetToNearestSpawnPoint() { throw new System.NotImplementedException(); }
}
