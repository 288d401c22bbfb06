using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the online requests. One instance lives across scene loads; a cancelled request's answer
/// is dropped.
/// </summary>
public class NetController : MonoBehaviour
{
	public delegate void Callback(WWW www);
	
	private static NetController instance = null;
	
	private WWW currentRequest;
	
	public static NetController GetInstance()
	{
		return instance;
	}
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Waits for the answer and hands it on, unless the request was cancelled meanwhile.
	/// </summary>
	public IEnumerator Call(WWW www, Callback callback)
	{
		currentRequest = www;
		yield return www;
		if(currentRequest == www)
		{
			currentRequest = null;
			callback(www);
		}
	}
	
	public void CancelRequest()
	{
		currentRequest = null;
	}
}
