// Stand-in for the EZ GUI library's controls. Nothing is drawn: a control keeps its hidden,
// enabled, colour and state values, and a tap from the host on a control that is active, shown,
// enabled and not locked by UIManager.LockInput calls its scriptWithMethodToInvoke's
// methodToInvoke as the engine's Invoke would.
using System;
using System.Collections.Generic;
using UnityEngine;

// Plain sprites: the game only names these types.
public class Sprite : MonoBehaviour
{
}

public class SpriteButton : Sprite
{
}

public class EZCameraSettings
{
	public Camera camera;
}

public class UIManager : MonoBehaviour
{
	public static UIManager instance;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
	bool locked;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void LockInput()
	{
		locked = true;
	}

	public void UnlockInput()
	{
		locked = false;
	}

	internal static bool InputLocked
	{
		get { return instance != null && instance.locked; }
	}
}

public class SpriteText : MonoBehaviour
{
	public string text = string.Empty;
	bool hidden;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void Hide(bool tf)
	{
		hidden = tf;
	}

	public bool IsHidden()
	{
		return hidden;
	}
}

public class AutoSpriteControlBase : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public bool controlIsEnabled = true;
	public Vector3 touchScaleFactor = Vector3.one;
	public Color color = Color.white;
	public float width;
	public float height;
	bool hidden;

	public void Hide(bool tf)
	{
		hidden = tf;
	}

	public bool IsHidden()
	{
		return hidden;
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	// Corners in the control's own space, centred on its position.
	public Vector2 TopLeft
	{
		get { return new Vector2(-width / 2f, height / 2f); }
	}

	public Vector2 BottomRight
	{
		get { return new Vector2(width / 2f, -height / 2f); }
	}

	public Vector3 GetCenterPoint()
	{
		return transform.position;
	}

	// The host's tap; false when the control does not take it.
	public bool Tap()
	{
		if (!gameObject.active || hidden || !controlIsEnabled || UIManager.InputLocked)
		{
			return false;
		}
		OnTap();
		return true;
	}

	protected virtual void OnTap()
	{
		InvokeMethod();
	}

	protected void InvokeMethod()
	{
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
		}
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	public CONTROL_STATE controlState;

	public void SetControlState(CONTROL_STATE s)
	{
		controlState = s;
	}
}

// A button with named states; a tap moves it to the next state.
public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] states = new string[0];
	int stateNum;
	int animIndex = -1;

	public int StateNum
	{
		get { return stateNum; }
	}

	public string StateName
	{
		get { return states.Length > 0 ? states[stateNum] : string.Empty; }
	}

	public void SetToggleState(string stateName)
	{
		int index = Array.IndexOf(states, stateName);
		if (index < 0)
		{
			Console.Error.WriteLine("UIStateToggleBtn " + name + " has no state " + stateName);
			return;
		}
		stateNum = index;
	}

	public void SetToggleState(int s)
	{
		if (s >= 0 && s < states.Length)
		{
			stateNum = s;
		}
	}

	public void ToggleState()
	{
		if (states.Length > 0)
		{
			stateNum = (stateNum + 1) % states.Length;
		}
	}

	// Plays the state's animation from the given frame.
	public void PlayAnim(int index, int frame)
	{
		animIndex = index;
	}

	protected override void OnTap()
	{
		ToggleState();
		InvokeMethod();
	}
}

// A radio button: setting it clears the other radio buttons under the same parent.
public class UIRadioBtn : AutoSpriteControlBase
{
	bool value;

	public bool Value
	{
		get { return value; }
		set
		{
			this.value = value;
			if (!value || transform.parent == null)
			{
				return;
			}
			foreach (Transform sibling in transform.parent)
			{
				UIRadioBtn other = sibling.GetComponent<UIRadioBtn>();
				if (other != null && other != this)
				{
					other.value = false;
				}
			}
		}
	}

	protected override void OnTap()
	{
		Value = true;
		InvokeMethod();
	}
}

public class UIPanel : MonoBehaviour
{
	public bool deactivateAllOnDismiss;

	// Nothing to set up: the stand-in's panel acts on its objects when brought in or dismissed.
	public void Start()
	{
	}

	internal void BringIn()
	{
		gameObject.SetActiveRecursively(true);
	}

	internal void Dismiss()
	{
		if (deactivateAllOnDismiss)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}

public class UIPanelManager : MonoBehaviour
{
	UIPanel current;

	public static UIPanelManager Create(string name, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		return go.AddComponent<UIPanelManager>();
	}

	// Brings in a panel and dismisses the one it replaces.
	public void BringIn(UIPanel panel)
	{
		if (current != null && current != panel)
		{
			current.Dismiss();
		}
		current = panel;
		panel.BringIn();
	}
}

public class UIPanelTab : AutoSpriteControlBase
{
	public UIPanel panel;
	public UIPanelManager panelManager;
	public bool panelShowingAtStart;

	protected override void OnTap()
	{
		if (panelManager != null && panel != null)
		{
			panelManager.BringIn(panel);
		}
		InvokeMethod();
	}
}

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		RELEASE,
		RELEASE_OFF
	}

	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class UISlider : AutoSpriteControlBase
{
	public float defaultValue;
	float value;
	List<EZInputDelegate> inputDelegates = new List<EZInputDelegate>();

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegates.Add(del);
	}

	// The host moves the slider to a value and lets go.
	public bool Slide(float newValue)
	{
		if (!gameObject.active || IsHidden() || !controlIsEnabled || UIManager.InputLocked)
		{
			return false;
		}
		Value = newValue;
		InvokeMethod();
		POINTER_INFO ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.RELEASE };
		foreach (EZInputDelegate del in inputDelegates.ToArray())
		{
			del(ref ptr);
		}
		return true;
	}
}
