// Stand-in of the Unity 4 engine (not Unity): the object base with Unity's "== null" for destroyed
// objects, Instantiate (a deep copy of the hierarchy) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		string m_strName = "";

		public virtual string name { get { return m_strName; } set { m_strName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.m_bDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Runtime.Instantiate(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object kCopy = Runtime.Instantiate(original);
			Transform t = kCopy is GameObject ? ((GameObject)kCopy).transform : (kCopy is Component ? ((Component)kCopy).transform : null);
			if (t != null) { t.position = position; t.rotation = rotation; }
			return kCopy;
		}

		/// <summary>Destroyed at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj) { Runtime.Destroy(obj, 0f); }
		public static void DestroyObject(Object obj) { Runtime.Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Runtime.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Runtime.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.m_bDontDestroy = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> akFound = new List<Object>();
			foreach (GameObject go in Runtime.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				// Only components are matched, so asking for typeof(GameObject) gives an empty
				// array in this stub, unlike Unity, which returns the active GameObjects.
				foreach (Component c in go.m_akComp)
					if (type.IsInstanceOfType(c)) akFound.Add(c);
			}
			Array a = Array.CreateInstance(type, akFound.Count);
			for (int i = 0; i < akFound.Count; ++i) a.SetValue(akFound[i], i);
			return (Object[])a;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
