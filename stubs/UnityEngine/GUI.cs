// Stand-in of the Unity 4 engine (not Unity): immediate-mode GUI. Nothing is drawn: each call is
// recorded (kind, text, style, texture, rect where known) and numbered in call order, as Unity's
// control ids; a click the host names makes that control return true once, at the next GUI pass.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = new Color(0f, 0f, 0f);
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
	}

	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> m_kStyles = new Dictionary<string, GUIStyle>();

		/// <summary>Never null: a style the skin lacks is made, empty, under that name.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!m_kStyles.TryGetValue(styleName, out s)) m_kStyles[styleName] = s = new GUIStyle(styleName);
			return s;
		}
	}

	public sealed class GUILayoutOption { }

	public class GUI
	{
		/// <summary>One control as the last GUI pass drew it.</summary>
		public class Drawn
		{
			public int Id;
			public string Kind, Text, Style, Texture;
			/// <summary>Null where the control was placed by GUILayout.</summary>
			public Rect? Rect;
			public bool InWindow;
			public override string ToString()
			{
				string s = Id + " " + Kind;
				if (!string.IsNullOrEmpty(Text)) s += " \"" + Text + "\"";
				if (!string.IsNullOrEmpty(Style)) s += " [" + Style + "]";
				if (!string.IsNullOrEmpty(Texture)) s += " <" + Texture + ">";
				if (Rect.HasValue) s += string.Format(" ({0},{1} {2}x{3})", Rect.Value.x, Rect.Value.y, Rect.Value.width, Rect.Value.height);
				return s;
			}
		}

		public delegate void WindowFunction(int id);

		internal static List<Drawn> ms_akLast = new List<Drawn>(), ms_akCur = new List<Drawn>();
		internal static int ms_iClick = -1;
		static bool ms_bModalLast, ms_bModalCur;
		static int ms_iWindow;

		public static Color color = Color.white;
		public static int depth;

		internal static void Reset()
		{
			ms_akLast = new List<Drawn>(); ms_akCur = new List<Drawn>();
			ms_iClick = -1; ms_bModalLast = ms_bModalCur = false; ms_iWindow = 0;
			color = Color.white; depth = 0;
		}

		internal static void BeginPass() { ms_akCur = new List<Drawn>(); ms_bModalCur = false; ms_iWindow = 0; }

		internal static void EndPass()
		{
			ms_akLast = ms_akCur;
			ms_bModalLast = ms_bModalCur;
			ms_iClick = -1;
		}

		static string TextureName(Texture t) { return t == null ? null : t.name; }

		/// <summary>A control given a null style throws, as Unity's does.</summary>
		internal static bool Styled(string kind, string text, GUIStyle style, Rect? rc)
		{
			if (style == null) throw new NullReferenceException("GUIStyle is null: " + kind + " \"" + text + "\"");
			return Record(kind, text, style, null, rc);
		}

		/// <summary>Records a control; true when it is the one clicked and may take the click.</summary>
		internal static bool Record(string kind, string text, GUIStyle style, Texture tex, Rect? rc)
		{
			Drawn d = new Drawn { Id = ms_akCur.Count, Kind = kind, Text = text, Rect = rc, InWindow = ms_iWindow > 0 };
			if (style != null)
			{
				d.Style = style.name;
				if (tex == null) tex = style.normal.background;
			}
			d.Texture = TextureName(tex);
			ms_akCur.Add(d);
			return d.Id == ms_iClick && (!ms_bModalLast || d.InWindow);
		}

		public static void Box(Rect position, string text) { Record("Box", text, null, null, position); }
		public static void Box(Rect position, string text, GUIStyle style) { Styled("Box", text, style, position); }
		public static void Label(Rect position, string text) { Record("Label", text, null, null, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Styled("Label", text, style, position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Styled("Button", text, style, position); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", null, null, image, position); }

		/// <summary>Runs the window function at once; while the window is drawn, only its controls
		/// take clicks.</summary>
		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Styled("Window", text, style, clientRect);
			ms_bModalCur = true;
			ms_iWindow++;
			try { func(id); }
			finally { ms_iWindow--; }
			return clientRect;
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { GUI.Record("Area", null, null, null, screenRect); }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
		{
			GUI.Record("ScrollView", scrollPosition.ToString(), null, null, null);
			return scrollPosition;
		}
		public static void EndScrollView() { }
		public static void Box(string text) { GUI.Record("Box", text, null, null, null); }
		public static void Box(string text, GUIStyle style) { GUI.Styled("Box", text, style, null); }
		public static bool Button(string text, GUIStyle style) { return GUI.Styled("Button", text, style, null); }
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture) { GUI.Record("Texture", null, null, texture, screenRect); }
	}
}
