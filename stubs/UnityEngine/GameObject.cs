// Stand-in of the Unity 4 engine (not Unity): GameObject with its components, active state and
// lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_akComp = new List<Component>();
		internal Transform m_kTransform;
		internal bool m_bActive = true;
		internal bool m_bDontDestroy;
		internal bool m_bAsset;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_kTransform = new Transform();
			m_kTransform.m_kGameObject = this;
			m_akComp.Add(m_kTransform);
			Runtime.Register(this);
		}

		public Transform transform { get { return m_kTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_bActive; } }
		public bool activeInHierarchy
		{
			get { return m_bActive && (m_kTransform.m_kParent == null || m_kTransform.m_kParent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_bActive == value) return;
			bool bWas = activeInHierarchy;
			m_bActive = value;
			if (!bWas && activeInHierarchy) Runtime.OnBecameActive(this);
			else if (bWas && !activeInHierarchy) Runtime.OnBecameInactive(this);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_akComp)
				if (!c.m_bDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_akComp)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (!c.m_bDestroyed && t.Name == type) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return null;
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform child in m_kTransform.m_akChild)
			{
				c = child.gameObject.GetComponentInChildren<T>();
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> akFound = new List<T>();
			CollectInChildren(akFound, includeInactive);
			return akFound.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		void CollectInChildren<T>(List<T> akFound, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_akComp)
				if (!c.m_bDestroyed && c is T) akFound.Add((T)c);
			foreach (Transform child in m_kTransform.m_akChild)
				child.gameObject.CollectInChildren(akFound, includeInactive);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.m_kGameObject = this;
			m_akComp.Add(c);
			Runtime.OnComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Finds an active object in the scene by name.</summary>
		public static GameObject Find(string name)
		{
			// Only the name is compared, so a path with slashes, which Unity's Find follows
			// through parents, matches here only an object whose own name holds those slashes.
			foreach (GameObject go in Runtime.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Runtime.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
