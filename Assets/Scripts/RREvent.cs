using UnityEngine;

/// <summary>
/// A named event with an optional payload, handed to the message handlers of the race.
/// </summary>
public class RREvent
{
	private string type;
	private object data;
	
	public RREvent(string name) : this(name, null) { }
	
	public RREvent(string name, object data)
	{
		this.type = name;
		this.data = data;
	}
	
	public string Type
	{
		get { return type; }
	}
	
	public object Data
	{
		get { return data; }
	}
}
