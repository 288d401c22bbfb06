// Test helper: a fresh game for each test, joined as the example joins it. Every static field of
// the game, the stand-ins and the example is reset and their type initializers run again, the
// console is captured, and the host boots the intro scene.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	static readonly Type[] Anchors = { typeof(CONST), typeof(Vector3), typeof(UIButton), typeof(IABAndroid), typeof(Host) };

	readonly StringWriter output = new StringWriter();
	readonly StringWriter errors = new StringWriter();
	readonly TextWriter oldOut = Console.Out;
	readonly TextWriter oldError = Console.Error;
	public readonly Host Host = new Host();

	public Game(bool boot = true)
	{
		ResetStatics();
		Console.SetOut(output);
		Console.SetError(errors);
		if (boot)
		{
			Host.Boot();
		}
	}

	public static void ResetStatics()
	{
		const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (Type anchor in Anchors)
		{
			Type[] types = anchor.Assembly.GetTypes();
			foreach (Type t in types)
			{
				if (t.Name.Contains("<") || t.ContainsGenericParameters)
				{
					continue;
				}
				foreach (FieldInfo f in t.GetFields(statics))
				{
					if (!f.IsLiteral && !f.IsInitOnly)
					{
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
					}
				}
			}
			foreach (Type t in types)
			{
				if (!t.Name.Contains("<") && !t.ContainsGenericParameters && t.TypeInitializer != null)
				{
					// Reflection will not run an initializer twice, so it is called directly.
					unsafe
					{
						((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
					}
				}
			}
		}
	}

	/// <summary>Runs host commands, one a line.</summary>
	public Game Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Host.Execute(command);
		}
		return this;
	}

	public string Output { get { return output.ToString(); } }
	public string Errors { get { return errors.ToString(); } }

	public static GameObject Find(string name)
	{
		return GameObject.Find(name) ?? EngineHost.FindAny(name);
	}

	public static T Find<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	public void Dispose()
	{
		Console.SetOut(oldOut);
		Console.SetError(oldError);
	}
}
