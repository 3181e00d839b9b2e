// Stand-in of the Unity 4 engine (not Unity): Time, Application, Screen, Debug, Input and
// PlayerPrefs, with their state set by the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float ms_fTimeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale { get { return ms_fTimeScale; } set { ms_fTimeScale = value; } }
		/// <summary>
		/// deltaTime is the host's fixed FrameStep scaled by timeScale, not the measured length of
		/// the frame as in Unity.
		/// </summary>
		internal static void Advance() { deltaTime = Host.FrameStep * ms_fTimeScale; time += deltaTime; }
		internal static void Reset() { deltaTime = 0; time = 0; ms_fTimeScale = 1f; }
	}

	public sealed class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		internal static string ms_strLoadedLevel = "";
		public static string loadedLevelName { get { return ms_strLoadedLevel; } }

		/// <summary>The level is loaded at the end of this frame.</summary>
		public static void LoadLevel(string name) { Runtime.ms_strPendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Runtime.ms_strPendingLevel = name;
			return Runtime.ms_kPendingAsync = new AsyncOperation();
		}
		public static void Quit() { Host.QuitRequested = true; }
		/// <summary>
		/// Only the file name is recorded for the host, and no image is written, unlike Unity.
		/// </summary>
		public static void CaptureScreenshot(string filename) { Host.Screenshots.Add(filename); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are writable fields here, while Unity's Screen.width and height are read-only
		/// properties.
		/// </summary>
		public static int width = 480, height = 800;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Output.WriteLine(message); }
		/// <summary>
		/// Errors go to the same output as plain logs, with no error type kept as Unity keeps it.
		/// </summary>
		public static void LogError(object message) { Host.Output.WriteLine(message); }
		public static void LogException(Exception e) { Host.Output.WriteLine(e); }
	}

	/// <summary>Unity's key codes (the same numbers) for the keys the scripts ask for.</summary>
	public enum KeyCode { Escape = 27, A = 97, D = 100, Q = 113, S = 115, W = 119, F12 = 293, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> ms_kDown = new HashSet<KeyCode>(), ms_kUp = new HashSet<KeyCode>();
		internal static Dictionary<string, float> ms_kAxis = new Dictionary<string, float>();
		internal static List<Touch> ms_akTouch = new List<Touch>();
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) { return ms_kDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return ms_kUp.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Key(name)); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// An axis that was never set gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return ms_kAxis.TryGetValue(axisName, out v) ? v : 0f; }
		public static int touchCount { get { return ms_akTouch.Count; } }
		public static Touch GetTouch(int index) { return ms_akTouch[index]; }
		public static Touch[] touches { get { return ms_akTouch.ToArray(); } }

		/// <summary>Key names as Unity's Input Manager writes them ("a", "escape").</summary>
		internal static KeyCode Key(string name)
		{
			KeyCode k;
			if (Enum.TryParse(name, true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		/// <summary>A key is down or up for one frame only.</summary>
		internal static void EndFrame()
		{
			ms_kDown.Clear(); ms_kUp.Clear();
			for (int i = ms_akTouch.Count - 1; i >= 0; --i)
			{
				Touch t = ms_akTouch[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) ms_akTouch.RemoveAt(i);
				else { t.phase = TouchPhase.Stationary; ms_akTouch[i] = t; }
			}
			ms_kAxis.Remove("Mouse X"); ms_kAxis.Remove("Mouse Y"); ms_kAxis.Remove("Mouse ScrollWheel");
		}
	}

	/// <summary>Kept in a file in the folder the host names, so saved data survive a restart.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> ms_kValues;

		static string FilePath { get { return Path.Combine(Host.DataFolder, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (ms_kValues != null) return ms_kValues;
				ms_kValues = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('\t');
						if (i > 0) ms_kValues[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
					}
				return ms_kValues;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; ++i)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : ""; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteKey(string key) { Values.Remove(key); }

		/// <summary>Writes the keys to disk; Unity also does this when the player quits.</summary>
		public static void Save()
		{
			Directory.CreateDirectory(Host.DataFolder);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}

		internal static Dictionary<string, string> All { get { return Values; } }
		internal static void Reset() { ms_kValues = null; }
	}
}
