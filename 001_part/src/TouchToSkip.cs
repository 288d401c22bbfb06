using UnityEngine;

public class TouchToSkip : MonoBehaviour
{
	void Skip() { throw new System.NotImplementedException(); }
}
