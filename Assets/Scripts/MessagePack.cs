/*
 * Carries one message: its key, text, priority, display time and auto-update and auto-clear flags.
 */
using UnityEngine;

public class MessagePack {	
	public string 	msgKey;
	public string 	msgToShow;
	public MessagePriority 	msgPriority;
	public float 	msgDisplayTime;	
	public bool 	msgAutoUpdate;
	public bool 	msgAutoClear;
}
