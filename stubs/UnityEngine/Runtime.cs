// Stand-in of the Unity 4 engine (not Unity): the player loop. It keeps the scene's objects, sends
// the script messages as Unity does, runs coroutines, destroys objects at the end of the frame and
// loads levels through the builder that the host names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		static List<GameObject> ms_akScene = new List<GameObject>();
		static List<KeyValuePair<Object, float>> ms_akToDestroy = new List<KeyValuePair<Object, float>>();
		static List<Coroutine> ms_akRoutine = new List<Coroutine>();
		static Dictionary<(Type, string), MethodInfo> ms_kMethods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool ms_bBuilding;
		internal static string ms_strPendingLevel;
		internal static AsyncOperation ms_kPendingAsync;
		internal static int ms_iFrame;

		internal static void Reset()
		{
			ms_akScene.Clear(); ms_akToDestroy.Clear(); ms_akRoutine.Clear();
			ms_bBuilding = false; ms_strPendingLevel = null; ms_kPendingAsync = null; ms_iFrame = 0;
		}

		internal static void Register(GameObject go) { ms_akScene.Add(go); }

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> a = new List<GameObject>();
			foreach (GameObject go in ms_akScene)
				if (InScene(go)) a.Add(go);
			return a;
		}

		static List<MonoBehaviour> Behaviours(bool bActiveOnly)
		{
			List<MonoBehaviour> a = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
			{
				if (bActiveOnly && !go.activeInHierarchy) continue;
				foreach (Component c in go.m_akComp.ToArray())
					if (c is MonoBehaviour && !c.m_bDestroyed) a.Add((MonoBehaviour)c);
			}
			return a;
		}

		static bool InScene(GameObject go) { return !go.m_bDestroyed && !go.transform.root.gameObject.m_bAsset; }

		/// <summary>The message's method on the most derived type that declares it, private ones
		/// included.</summary>
		static MethodInfo FindMethod(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo m;
			if (ms_kMethods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			ms_kMethods[key] = m;
			return m;
		}

		static bool Call(MonoBehaviour mb, string name, object arg, out object result)
		{
			result = null;
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			object[] args = null;
			ParameterInfo[] ap = m.GetParameters();
			if (ap.Length == 1)
			{
				Type pt = ap[0].ParameterType;
				AnimationEvent e = arg as AnimationEvent;
				if (e != null && pt != typeof(AnimationEvent))
					arg = pt == typeof(string) ? e.stringParameter : pt == typeof(float) ? e.floatParameter : pt == typeof(int) ? (object)e.intParameter : e.objectReferenceParameter;
				args = new object[] { arg == null || pt.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, pt) };
			}
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		static void Message(MonoBehaviour mb, string name, object arg = null)
		{
			object result;
			Call(mb, name, arg, out result);
			if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!go.activeInHierarchy) return false;
			bool bFound = false;
			foreach (Component c in go.m_akComp.ToArray())
				if (c is MonoBehaviour && !c.m_bDestroyed)
				{
					object result;
					bFound |= Call((MonoBehaviour)c, name, arg, out result);
				}
			return bFound;
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.m_bAwoken) return;
			mb.m_bAwoken = true;
			// Only Awake is sent here, and no OnEnable follows it as it does in Unity.
			Message(mb, "Awake");
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c is MonoBehaviour && !ms_bBuilding && InScene(c.gameObject) && c.gameObject.activeInHierarchy)
				Awake((MonoBehaviour)c);
		}

		static void ForHierarchy(GameObject go, Action<GameObject> f)
		{
			f(go);
			foreach (Transform t in go.transform.m_akChild.ToArray()) ForHierarchy(t.gameObject, f);
		}

		internal static void OnBecameActive(GameObject go)
		{
			if (ms_bBuilding || !InScene(go)) return;
			AwakeAll(go);
		}

		/// <summary>Awakes the active behaviours not awoken yet; an Animation that becomes active
		/// plays its default clip (Unity's "play automatically").</summary>
		static void AwakeAll(GameObject root)
		{
			ForHierarchy(root, g =>
			{
				if (!g.activeInHierarchy) return;
				foreach (Component c in g.m_akComp.ToArray())
				{
					if (c is MonoBehaviour && !c.m_bDestroyed) Awake((MonoBehaviour)c);
					else if (c is Animation && !((Animation)c).m_bLive) ((Animation)c).Enable();
				}
			});
		}

		internal static void OnBecameInactive(GameObject go)
		{
			if (!InScene(go)) return;
			ForHierarchy(go, g =>
			{
				foreach (Component c in g.m_akComp.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_bAwoken) Message((MonoBehaviour)c, "OnDisable");
					else if (c is Animation) ((Animation)c).Disable();
			});
			ms_akRoutine.RemoveAll(r => r.m_kOwner.gameObject.transform.root == go.transform.root && !r.m_kOwner.gameObject.activeInHierarchy);
		}

		//--------------------------------------------------------------- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_kRoutine = routine, m_kOwner = owner };
			Advance(co);
			if (!co.m_bDone) ms_akRoutine.Add(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.m_iFrame = ms_iFrame;
			if (co.m_kRoutine.MoveNext()) co.m_kWaitFor = co.m_kRoutine.Current;
			else co.m_bDone = true;
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_iFrame == ms_iFrame) return false;
			object w = co.m_kWaitFor;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).m_bDone;
			// Every other yielded value resumes the coroutine on the next frame, whereas Unity
			// holds a WaitForSeconds until that time has passed.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in ms_akRoutine.ToArray())
			{
				if (co.m_kOwner == null || !co.m_kOwner.gameObject.activeInHierarchy) { co.m_bDone = true; continue; }
				if (Ready(co)) Advance(co);
			}
			ms_akRoutine.RemoveAll(r => r.m_bDone);
		}

		//--------------------------------------------------------------- frame
		internal static void Step()
		{
			// No FixedUpdate is sent in this loop, unlike Unity's player loop.
			Time.Advance();
			foreach (MonoBehaviour mb in Behaviours(true))
				if (mb.m_bAwoken && !mb.m_bStarted && mb.enabled && !mb.m_bDestroyed)
				{
					mb.m_bStarted = true;
					Message(mb, "Start");
				}
			foreach (MonoBehaviour mb in Behaviours(true))
				if (mb.m_bStarted && mb.enabled && !mb.m_bDestroyed && mb.gameObject.activeInHierarchy) Message(mb, "Update");
			RunCoroutines();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_akComp.ToArray())
					{
						if (c is Animation) ((Animation)c).Advance(Time.deltaTime);
						else if (c is AudioSource) ((AudioSource)c).Advance(Time.deltaTime);
						else if (c is NavMeshAgent) ((NavMeshAgent)c).Advance(Time.deltaTime);
					}
			foreach (MonoBehaviour mb in Behaviours(true))
				if (mb.m_bStarted && mb.enabled && !mb.m_bDestroyed && mb.gameObject.activeInHierarchy) Message(mb, "LateUpdate");
			// OnGUI is sent once a frame here, where Unity sends it at least twice, for the layout
			// and repaint events.
			GUI.BeginPass();
			foreach (MonoBehaviour mb in Behaviours(true))
				if (mb.m_bStarted && mb.enabled && !mb.m_bDestroyed && mb.gameObject.activeInHierarchy) Message(mb, "OnGUI");
			GUI.EndPass();
			FlushDestroy();
			if (ms_strPendingLevel != null)
			{
				string strLevel = ms_strPendingLevel;
				ms_strPendingLevel = null;
				LoadLevelNow(strLevel);
			}
			Input.EndFrame();
			ms_iFrame++;
		}

		//--------------------------------------------------------------- levels
		internal static void LoadLevelNow(string name)
		{
			foreach (GameObject go in SceneObjects())
				if (go.transform.m_kParent == null && !go.m_bDontDestroy) DestroyNow(go);
			Application.ms_strLoadedLevel = name;
			Host.Build(() => { if (Host.LevelBuilder != null) Host.LevelBuilder(name); });
			int index = Host.LevelNames.IndexOf(name);
			// An async load is complete at the end of the frame it was asked in, where Unity loads
			// it in the background over several frames.
			if (ms_kPendingAsync != null) { ms_kPendingAsync.isDone = true; ms_kPendingAsync = null; }
			foreach (MonoBehaviour mb in Behaviours(true)) Message(mb, "OnLevelWasLoaded", index);
		}

		/// <summary>Awakes every active object of the scene that has not been awoken yet.</summary>
		internal static void AwakeScene()
		{
			foreach (GameObject go in SceneObjects())
				if (go.transform.m_kParent == null) AwakeAll(go);
		}

		//--------------------------------------------------------------- destroy
		/// <summary>Destroyed at the end of the frame once t seconds have passed.</summary>
		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.m_bDestroyed) return;
			ms_akToDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void FlushDestroy()
		{
			foreach (KeyValuePair<Object, float> kv in ms_akToDestroy.ToArray())
				if (kv.Value <= Time.time) { ms_akToDestroy.Remove(kv); DestroyNow(kv.Key); }
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_bDestroyed) return;
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				bool bActive = go.activeInHierarchy;
				ForHierarchy(go, g =>
				{
					foreach (Component c in g.m_akComp.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).m_bAwoken)
						{
							if (bActive) Message((MonoBehaviour)c, "OnDisable");
							Message((MonoBehaviour)c, "OnDestroy");
						}
				});
				if (go.transform.m_kParent != null) go.transform.m_kParent.m_akChild.Remove(go.transform);
				ForHierarchy(go, g =>
				{
					foreach (Component c in g.m_akComp) c.m_bDestroyed = true;
					g.m_bDestroyed = true;
					ms_akScene.Remove(g);
				});
				ms_akRoutine.RemoveAll(r => r.m_kOwner.m_bDestroyed);
			}
			else if (obj is Component)
			{
				Component c = (Component)obj;
				// A destroyed behaviour gets OnDestroy but no OnDisable here, unlike Unity, which
				// disables an enabled behaviour first.
				if (c is MonoBehaviour && ((MonoBehaviour)c).m_bAwoken) Message((MonoBehaviour)c, "OnDestroy");
				c.m_bDestroyed = true;
				c.gameObject.m_akComp.Remove(c);
				ms_akRoutine.RemoveAll(r => r.m_kOwner == c);
			}
			else obj.m_bDestroyed = true;
		}

		//--------------------------------------------------------------- instantiate
		internal static Object Instantiate(Object original)
		{
			if (original is Component)
			{
				Component c = (Component)original;
				GameObject copy = (GameObject)Instantiate(c.gameObject);
				return copy.m_akComp[c.gameObject.m_akComp.IndexOf(c)];
			}
			if (!(original is GameObject))
			{
				Object o = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				o.name = original.name + "(Clone)";
				return o;
			}
			GameObject src = (GameObject)original;
			Dictionary<object, object> kMap = new Dictionary<object, object>();
			bool bBuilding = ms_bBuilding;
			ms_bBuilding = true;
			GameObject root;
			try
			{
				root = CopyObject(src, kMap);
				root.name = src.name + "(Clone)";
				root.m_bActive = src.m_bActive;
				Func<object, object> map = o => { object m; return o != null && kMap.TryGetValue(o, out m) ? m : o; };
				foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(kMap))
					if (kv.Key is Component && !(kv.Key is Transform))
						CopyFields((Component)kv.Key, (Component)kv.Value, map);
			}
			finally { ms_bBuilding = bBuilding; }
			if (!bBuilding && root.activeInHierarchy) AwakeAll(root);
			return root;
		}

		static GameObject CopyObject(GameObject src, Dictionary<object, object> kMap)
		{
			GameObject go = new GameObject(src.name);
			kMap[src] = go;
			kMap[src.transform] = go.transform;
			go.tag = src.tag; go.layer = src.layer;
			go.m_bActive = src.m_bActive;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_akComp)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.m_kGameObject = go;
				go.m_akComp.Add(n);
				kMap[c] = n;
			}
			foreach (Transform child in src.transform.m_akChild)
			{
				GameObject cc = CopyObject(child.gameObject, kMap);
				cc.transform.m_kParent = go.transform;
				go.transform.m_akChild.Add(cc.transform);
			}
			return go;
		}

		/// <summary>Copies what Unity serializes: engine state, and a script's public fields.</summary>
		static void CopyFields(Component src, Component dst, Func<object, object> map)
		{
			src.CopyTo(dst, map);
			if (src is Behaviour) ((Behaviour)dst).m_bEnabled = ((Behaviour)src).m_bEnabled;
			if (!(src is MonoBehaviour)) return;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					// Only public fields are copied, so a private field marked SerializeField
					// keeps its default in the clone, while Unity copies it.
					if (f.IsInitOnly || !Serialized(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			// Plain classes and structs of the scripts are left out here, though Unity copies
			// those marked Serializable.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine");
		}

		internal static object CopyValue(object v, Func<object, object> map)
		{
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; ++i) a.SetValue(map(a.GetValue(i)), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (IList)v) l.Add(map(o));
				return l;
			}
			return map(v);
		}
	}
}
