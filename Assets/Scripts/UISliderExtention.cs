using UnityEngine;

/// <summary>
/// Wraps the EZ GUI slider on the same object. When the player lets go of the slider,
/// CallbackOnRelease is called on ScriptTocall with the slider's value.
/// </summary>
public class UISliderExtention : MonoBehaviour
{
	public MonoBehaviour ScriptTocall;
	public string CallbackOnRelease;
	
	private UISlider slider;
	
	public UISlider Slider
	{
		get { return slider; }
	}
	
	void Awake()
	{
		slider = GetComponent<UISlider>();
		slider.AddInputDelegate(OnSliderInput);
	}
	
	private void OnSliderInput(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			ScriptTocall.SendMessage(CallbackOnRelease, slider.Value);
		}
	}
}
