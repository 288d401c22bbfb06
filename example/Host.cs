// Plays the device and the player for the game: it loads the first scene, runs frames of 1/30 s,
// and turns typed commands into taps, touches, tilt, slider moves, keyboard text and alert answers.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Must run before the first Execute: it registers the scene table and loads Names[0], which gets
/// no OnLevelWasLoaded.
/// </summary>
public class Host
{
	public void Boot()
	{
		EngineHost.SetScenes(SceneTable.Names, SceneTable.Build);
		EngineHost.LoadFirstScene(SceneTable.Names[0]);
	}
	
	/// <summary>
	/// Runs one command; false for "quit".
	/// </summary>
	public bool Execute(string line)
	{
		// Runs of spaces count as one separator, so "  tap   Play" gives [tap, Play]; a blank line
		// does nothing and keeps the loop going.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
		{
			return true;
		}
		// rest is everything after the command word with inner spaces kept, so "type hi there"
		// types "hi there".
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch(words[0])
		{
			case "tap":
				Tap(rest);
				break;
			case "touch":
				// Expects "touch PHASE X Y [FINGER]": the phase matches a TouchPhase name in any
				// case and the finger defaults to 0; too few words or a bad number throw to the
				// caller.
				TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[1], true);
				int finger = words.Length > 4 ? int.Parse(words[4]) : 0;
				EngineHost.Touch(phase, Number(words[2]), Number(words[3]), finger);
				break;
			case "tilt":
				EngineHost.Tilt(new Vector3(Number(words[1]), Number(words[2]), Number(words[3])));
				break;
			case "slide":
				Slide(words[1], Number(words[2]));
				break;
			case "type":
				Report(EngineHost.FinishKeyboard(rest), "typed " + rest, "no keyboard is open");
				break;
			case "alert":
				Report(EtceteraAndroid.answerAlert(rest), "answered " + rest, "no open alert has " + rest);
				break;
			case "wait":
				// Frames run only here, rounded to whole 1/30 s frames: "wait 0.5" runs 15 frames
				// and "wait 0.01" runs none, so a fed touch or tilt acts only at the next wait.
				EngineHost.Run(Number(words[1]));
				break;
			case "show":
				Show(rest);
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
		return true;
	}
	
	static float Number(string text)
	{
		// Invariant culture makes "0.5" parse the same under any system locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
	
	static void Report(bool done, string yes, string no)
	{
		Console.WriteLine(done ? yes : no);
	}
	
	// An active object of that name first, else any.
	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name) ?? EngineHost.FindAny(name);
		if(go == null)
		{
			Console.WriteLine("no object named " + name);
		}
		return go;
	}
	
	static void Tap(string name)
	{
		// Find has already printed a miss, so nothing more prints then; a found object without an
		// AutoSpriteControlBase, or whose Tap returns false, is reported as not taking the tap.
		GameObject go = Find(name);
		AutoSpriteControlBase control = go != null ? go.GetComponent<AutoSpriteControlBase>() : null;
		if(go != null)
		{
			Report(control != null && control.Tap(), "tapped " + name, name + " did not take the tap");
		}
	}
	
	static void Slide(string name, float value)
	{
		GameObject go = Find(name);
		UISlider slider = go != null ? go.GetComponent<UISlider>() : null;
		if(go != null)
		{
			Report(slider != null && slider.Slide(value), "slid " + name + " to " + value.ToString(CultureInfo.InvariantCulture), name + " did not move");
		}
	}
	
	static void Show(string name)
	{
		GameObject go = Find(name);
		if(go == null)
		{
			return;
		}
		// Every field that applies goes on one line; an object with both a control and a
		// SpriteText shows hidden= twice.
		string state = name + ": active=" + go.active;
		AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
		SpriteText text = go.GetComponent<SpriteText>();
		if(control != null)
		{
			state += " hidden=" + control.IsHidden();
		}
		if(text != null)
		{
			state += " hidden=" + text.IsHidden() + " text=\"" + text.Text + "\"";
		}
		if(control is UIStateToggleBtn)
		{
			state += " state=" + ((UIStateToggleBtn)control).StateName;
		}
		if(control is UIRadioBtn)
		{
			state += " value=" + ((UIRadioBtn)control).Value;
		}
		if(control is UISlider)
		{
			state += " value=" + ((UISlider)control).Value.ToString(CultureInfo.InvariantCulture);
		}
		Console.WriteLine(state);
	}
}
