using UnityEngine;

/// <summary>
/// A checkpoint trigger of the track: the next checkpoint of the loop and the direction towards it.
/// </summary>
public class CheckPoint : MonoBehaviour
{
	public CheckPoint nextCheckPoint;
	public Vector3 trackDirection;
}
