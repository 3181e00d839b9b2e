// Drives the host's own Player and commands in this process. Each Start is a fresh launch of the
// player: the game's statics go back to what they were before the first launch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BubbleGumHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static Dictionary<FieldInfo, object> ms_kStatics;

	static IEnumerable<FieldInfo> Statics()
	{
		foreach (Type t in typeof(GGame_App).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters) yield return f;
	}

	public static string NewData()
	{
		string d = Path.Combine(Path.GetTempPath(), "bubblegum-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(d);
		return d;
	}

	/// <summary>Launches the player on the data folder, as a new process would.</summary>
	public static Player Start(string strData)
	{
		if (ms_kStatics == null)
		{
			ms_kStatics = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in Statics()) ms_kStatics[f] = f.GetValue(null);
		}
		else foreach (KeyValuePair<FieldInfo, object> kv in ms_kStatics) kv.Key.SetValue(null, kv.Value);
		Host.Output = new StringWriter();
		return new Player(strData);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public static string Run(this Player p, params string[] commands)
	{
		StringWriter w = new StringWriter();
		Host.Output = w;
		foreach (string c in commands) p.Command(c);
		return w.ToString();
	}

	/// <summary>From launch to the main menu: Logo, Login, a tap on Start.</summary>
	public static Player ToMainMenu(string strData)
	{
		Player p = Start(strData);
		p.Run("wait 5", "click 0", "wait 4");
		return p;
	}

	/// <summary>The number of the control whose line in "screen" contains the text.</summary>
	public static int Control(this Player p, string text)
	{
		foreach (GUI.Drawn d in Host.Drawn)
			if (d.ToString().Contains(text)) return d.Id;
		throw new Xunit.Sdk.XunitException("no control " + text + " in:\n" + p.Run("screen"));
	}

	public static string Click(this Player p, string text, string wait = "wait 2")
	{
		return p.Run("click " + p.Control(text), wait);
	}
}
