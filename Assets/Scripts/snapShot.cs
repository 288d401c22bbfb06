/*
 * One recorded sample: position, Euler rotation and player speed.
 */
using UnityEngine;

public class snapShot
{
		public Vector3 pos;
		public Vector3 rot;
		public float carSpeed;
}
