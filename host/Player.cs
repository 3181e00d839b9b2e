// The host's commands: what a player of the Unity build does - time passing, taps, keys - and what
// the Java side sends, with a look at what the GUI drew, the scene and the stored prefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace BubbleGumHost
{
	public class Player
	{
		/// <summary>Starts the player: the boot objects are built and awoken, as Unity loads the first scene.</summary>
		public Player(string strDataFolder)
		{
			Host.Reset();
			Host.DataFolder = strDataFolder;
			Host.LevelNames = new List<string>(World.Levels);
			Host.LevelBuilder = World.BuildLevel;
			Host.Build(World.BuildBoot);
		}

		/// <summary>Unity writes the prefs to disk when the player quits.</summary>
		public void Quit() { PlayerPrefs.Save(); }

		void Frames(int n) { for (int i = 0; i < n && !Host.QuitRequested; ++i) Host.Step(); }

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		public void Command(string strLine)
		{
			string[] w = strLine.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "frames": Frames(int.Parse(w[1])); break;
				case "wait": Frames((int)Math.Ceiling(Num(w[1]) / Host.FrameStep - 0.001f)); break;
				case "screen":
					foreach (GUI.Drawn d in Host.Drawn) Host.Output.WriteLine(d);
					break;
				case "click": Host.Click(int.Parse(w[1])); Frames(1); break;
				case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Frames(1); break;
				case "touch":
					TouchPhase ePhase = w[1] == "down" ? TouchPhase.Began : (w[1] == "up" ? TouchPhase.Ended : TouchPhase.Moved);
					Host.Touch(ePhase, Num(w[2]), Num(w[3]));
					Frames(1);
					break;
				case "send":
					// UnitySendMessage always hands the method one string.
					string[] p = strLine.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
					GameObject go = GameObject.Find(p[1]);
					if (go == null) Host.Output.WriteLine("no object named " + p[1]);
					else go.SendMessage(p[2], p.Length > 3 ? p[3] : "");
					break;
				case "scene": Scene(); break;
				case "prefs":
					List<string> akKey = new List<string>(Host.Prefs.Keys);
					akKey.Sort(StringComparer.Ordinal);
					foreach (string k in akKey) Host.Output.WriteLine(k + " = " + Host.Prefs[k]);
					break;
				default: Host.Output.WriteLine("unknown command: " + w[0]); break;
			}
		}

		/// <summary>The active objects that would be drawn, and the sounds that are playing.</summary>
		void Scene()
		{
			foreach (GameObject go in Host.Scene())
			{
				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
				GUITexture gt = go.GetComponent<GUITexture>();
				AudioSource au = go.GetComponent<AudioSource>();
				Vector3 p = go.transform.position;
				string strAt = string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);
				if (sr != null && sr.sprite != null) Host.Output.WriteLine(go.name + " " + strAt + " " + sr.sprite.name);
				else if (gt != null) Host.Output.WriteLine(go.name + " " + strAt + " " + (gt.texture != null ? gt.texture.name : ""));
				if (au != null && au.isPlaying) Host.Output.WriteLine("sound " + go.name);
			}
		}
	}
}
