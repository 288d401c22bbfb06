/*
 * Each LateUpdate enables the "replayCam" camera nearest the player, comparing squared distances,
 * and disables the previously active one, starting with the main camera.
 */
using UnityEngine;

public class ReplayCameraController : MonoBehaviour
{
		GameObject[] gos;
		Transform playerTrans;
		Vector3 playerPos;
		GameObject closest;
		float distance;
		GameObject go;
		GameObject prevCam;
	
		void  Awake ()
		{		
				gos = GameObject.FindGameObjectsWithTag ("replayCam");
		}

		void  Start ()
		{
				prevCam = Camera.main.gameObject;
				playerTrans = GameObject.FindWithTag ("player").transform;
		}
		
		void  LateUpdate ()
		{
				playerPos = playerTrans.position;
				distance = Mathf.Infinity;
		
				for (int i = 0; i < gos.Length; i++) {			
						go = gos [i];
						Vector3 diff = go.transform.position - playerPos;
						float curDistance = diff.sqrMagnitude;
			
						if (curDistance < distance) {
								closest = go;		
								distance = curDistance;
						}
				}
		
				// Disabling before enabling keeps the camera on when the nearest one has not
				// changed.
				prevCam.camera.enabled = false;
				closest.camera.enabled = true;
				
				prevCam = closest;
		}
}
