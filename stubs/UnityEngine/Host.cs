// Stand-in of the Unity 4 engine (not Unity): the small surface through which a host program plays
// the Unity player's part - it names the level builder and the data folder, builds objects, sets
// input, steps frames and reads what the GUI drew.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Seconds of game time one frame takes at a time scale of 1.</summary>
		public static float FrameStep = 1f / 30f;
		/// <summary>Builds the objects of the named level; Application.LoadLevel calls it.</summary>
		public static Action<string> LevelBuilder;
		/// <summary>The levels in build order, for the index that OnLevelWasLoaded gets.</summary>
		public static List<string> LevelNames = new List<string>();
		/// <summary>The folder that holds PlayerPrefs.</summary>
		public static string DataFolder = ".";
		public static TextWriter Output = Console.Out;
		public static bool QuitRequested;
		public static List<string> Screenshots = new List<string>();

		/// <summary>Starts a fresh player: no objects, time at 0, a fixed random seed.</summary>
		public static void Reset()
		{
			Runtime.Reset();
			Resources.ms_kAssets.Clear();
			Time.Reset();
			PlayerPrefs.Reset();
			GUI.Reset();
			Random.seed = 0;
			Input.ms_kDown.Clear(); Input.ms_kUp.Clear(); Input.ms_kAxis.Clear(); Input.ms_akTouch.Clear();
			Input.mousePosition = Vector3.zero;
			QuitRequested = false;
			Screenshots.Clear();
		}

		/// <summary>Runs the builder with Awake held back, as a scene loads, then awakes its objects.</summary>
		public static void Build(Action build)
		{
			Runtime.ms_bBuilding = true;
			try { build(); }
			finally { Runtime.ms_bBuilding = false; }
			Runtime.AwakeScene();
		}

		/// <summary>Takes an object out of the scene: a prefab, which only Instantiate brings in.</summary>
		public static GameObject MakePrefab(GameObject go) { go.m_bAsset = true; return go; }

		/// <summary>Gives a collider the box size a scene's BoxCollider holds; a ray hits only such a box.</summary>
		public static void SetColliderBox(Collider collider, Vector3 size) { collider.m_kSize = size; }

		/// <summary>Puts an asset under a path of a Resources folder, where Resources.Load finds it.</summary>
		public static void AddResource(string path, Object asset) { Resources.ms_kAssets[path] = asset; }

		/// <summary>Runs one frame: Start, Update, coroutines, animation, LateUpdate, OnGUI, then
		/// destroys and level loads.</summary>
		public static void Step() { Runtime.Step(); }

		public static void LoadLevel(string name) { Runtime.LoadLevelNow(name); }

		public static void PressKey(KeyCode key) { Input.ms_kDown.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.ms_kUp.Add(key); }
		public static void SetAxis(string name, float value) { Input.ms_kAxis[name] = value; }

		/// <summary>One finger (id 0) at a screen position in pixels, origin bottom-left.</summary>
		public static void Touch(TouchPhase phase, float x, float y)
		{
			Input.ms_akTouch.RemoveAll(t => t.fingerId == 0);
			Input.ms_akTouch.Add(new Touch { fingerId = 0, phase = phase, position = new Vector2(x, y) });
			Input.mousePosition = new Vector3(x, y, 0);
			if (phase == TouchPhase.Began) Input.ms_kDown.Add(KeyCode.Mouse0);
			if (phase == TouchPhase.Ended) Input.ms_kUp.Add(KeyCode.Mouse0);
		}

		/// <summary>What the GUI drew in the last frame, each control numbered in call order.</summary>
		public static List<GUI.Drawn> Drawn { get { return GUI.ms_akLast; } }
		/// <summary>Control id returns true once, at the next GUI pass.</summary>
		public static void Click(int id) { GUI.ms_iClick = id; }

		public static Dictionary<string, string> Prefs { get { return PlayerPrefs.All; } }

		/// <summary>The active objects of the scene.</summary>
		public static List<GameObject> Scene()
		{
			return Runtime.SceneObjects().FindAll(go => go.activeInHierarchy);
		}
	}
}
