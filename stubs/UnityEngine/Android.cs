// Stand-in of the Unity 4 engine's Android bridge (not Unity): the app's Java activity is not here.
// A call on it is printed as "[java] Name(args)" and does nothing else; Java's answers come from
// the host, as UnitySendMessage would deliver them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal string m_strClass;
		internal AndroidJavaObject(string className) { m_strClass = className; }

		public void Call(string methodName, params object[] args)
		{
			List<string> a = new List<string>();
			foreach (object o in args) a.Add(Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture));
			Host.Output.WriteLine("[java] " + methodName + "(" + string.Join(", ", a) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		/// <summary>"currentActivity" is the activity stand-in.</summary>
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject) && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			throw new InvalidOperationException("java.lang.NoSuchFieldError: " + fieldName);
		}
	}
}
