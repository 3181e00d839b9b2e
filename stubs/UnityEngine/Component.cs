// Stand-in of the Unity 4 engine (not Unity): Component, Behaviour and MonoBehaviour, the script base
// whose messages the runtime sends.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_kGameObject;

		public GameObject gameObject { get { return m_kGameObject; } }
		public Transform transform { get { return m_kGameObject.m_kTransform; } }
		public override string name { get { return m_kGameObject.name; } set { m_kGameObject.name = value; } }
		public string tag { get { return m_kGameObject.tag; } set { m_kGameObject.tag = value; } }

		public Animation animation { get { return m_kGameObject.animation; } }
		public Renderer renderer { get { return m_kGameObject.renderer; } }
		public AudioSource audio { get { return m_kGameObject.audio; } }
		public Collider collider { get { return m_kGameObject.collider; } }
		public Camera camera { get { return m_kGameObject.GetComponent<Camera>(); } }

		public Component GetComponent(Type type) { return m_kGameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_kGameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_kGameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_kGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_kGameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value) { m_kGameObject.SendMessage(methodName, value); }

		/// <summary>Copies the engine state of this component into a copy made by Instantiate.</summary>
		internal virtual void CopyTo(Component copy, Func<object, object> map) { }
	}

	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;
		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }
	}

	public class Coroutine
	{
		internal IEnumerator m_kRoutine;
		internal MonoBehaviour m_kOwner;
		internal object m_kWaitFor;
		internal bool m_bDone;
		internal int m_iFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken, m_bStarted;

		/// <summary>Runs the routine at once up to its first yield, then once a frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
	}
}
