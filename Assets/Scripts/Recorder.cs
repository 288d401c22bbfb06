/*
 * Records this object's position, rotation and the player's speed every physics step and plays
 * them back later. startRecording clears the buffer intData, FixedUpdate appends snapShots to it,
 * and stopRecording files it into an empty slot of dataList or, when none is empty, over the first
 * shorter take. startPlayback concatenates all non-empty slots into intData, and FixedUpdate then
 * advances one sample per step until EndOfReplay sends Skip to the scene's TouchToSkip.
 */
using UnityEngine;
using System.Collections;

public class Recorder : MonoBehaviour
{
		bool isReplaying;
		bool isRecording;
		ArrayList[] dataList;
		ArrayList intData = new ArrayList ();
		bool isActive = false;
		int aPointer = 1;
		int totalData = 0;
		/// <summary>
		/// Counts stopped takes; once it reaches 5, startRecording does nothing.
		/// </summary>
		int totalTakeCount = 0;
		bool skiped = false;
		snapShot snap;
		
		void  Start ()
		{
				dataList = new ArrayList[5];
				dataList [0] = new ArrayList ();
				dataList [1] = new ArrayList ();
				dataList [2] = new ArrayList ();
				dataList [3] = new ArrayList ();
				dataList [4] = new ArrayList ();
				// isRecording is still false here, so this only sets isActive and stores nothing.
				stopRecording ();
		}
	
		/// <summary>
		/// intData is emptied, then every non-empty slot is appended to it in slot order, so
		/// playback runs through all stored laps back to back. Playback begins at index 0, and the
		/// first FixedUpdate step moves on to 1.
		/// </summary>
		void  startPlayback ()
		{
				aPointer = 0;
				isActive = true;
				isRecording = false;
				isReplaying = true;
				intData.Clear ();
				foreach (ArrayList ap in dataList) {
						if (ap.Count > 0) {
								CopyData (intData, ap);
						}
				}
				totalData = intData.Count;
				if (totalData > 0) {
						snap = intData [aPointer] as snapShot;
						transform.position = snap.pos;
						transform.eulerAngles = snap.rot;
				}
				print ("Total: " + totalData);
		}
	
		void  stopPlayBack ()
		{
				isActive = false;
				isRecording = false;
		}
	
		public void  startRecording ()
		{	
				if (totalTakeCount < 5) {
						intData.Clear ();
						isActive = true;
						isRecording = true;
				}
		}
	
		public void  stopRecording ()
		{		
				if (isRecording) {
						foreach (ArrayList ap in dataList) {
								if (ap.Count == 0) {
										ap.Clear ();
										CopyData (ap, intData);
										intData.Clear ();
										break;
								}
						}
				
						// Reached only if no slot was empty; with slots of 400 and 350 samples
						// first, a new 380-sample take replaces the 350 one.
						if (intData.Count > 0) {
								foreach (ArrayList ap in dataList) {
										if (ap.Count < intData.Count) {
												ap.Clear ();
												CopyData (ap, intData);
												break;
										}
								}
						}
						totalTakeCount++;
				}
				isActive = true;
				isRecording = false;
		}

		void  CopyData (ArrayList arrayTo, ArrayList arrayFrom)
		{
				for (int j = 0; j < arrayFrom.Count; j++) {
						arrayTo.Add (arrayFrom [j]);
				}
		}

		void  FixedUpdate ()
		{
				if (!isActive) {
						return;
				}
				
				if (isRecording) {
						snapShot snap = new snapShot ();
						snap.pos = transform.position;
						snap.rot = transform.eulerAngles;
						snap.carSpeed = GameController.GetInstance ().GetPlayer ().MySpeed;
						intData.Add (snap);
				} else if (isReplaying) {
						aPointer = aPointer + 1;
						if (aPointer < totalData) {
								snap = intData [aPointer] as snapShot;
								// Time.time passes 1 after the first second of play and Slerp
								// clamps it, so the object then lands exactly on the sample.
								transform.position = Vector3.Slerp (transform.position, snap.pos, Time.time);
								transform.eulerAngles = Vector3.Slerp (transform.eulerAngles, snap.rot, Time.time);
								GameController.GetInstance ().GetPlayer ().MySpeed = snap.carSpeed;
				
								// Sends the end signal 30 samples early, e.g. at 970 of 1000;
								// skiped stops the final call from sending it again.
								if (aPointer == totalData - 30) {
										EndOfReplay ();
								}
						} else {
								isActive = false;
								EndOfReplay ();
						}
			
				}
		}
		private void  EndOfReplay ()
		{
				TouchToSkip skip = FindObjectOfType (typeof(TouchToSkip)) as TouchToSkip;
				if (skip != null && !skiped) {
						skiped = true;
						skip.SendMessage("Skip");
						print ("Play Back Done....");
				}
		}
}
