// Stand-in of the Unity 4 engine (not Unity): Transform with its parent chain and local/world
// position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_kParent;
		internal List<Transform> m_akChild = new List<Transform>();
		Vector3 m_kLocalPos = Vector3.zero, m_kLocalScale = Vector3.one;
		Quaternion m_kLocalRot = Quaternion.identity;

		public Vector3 localPosition { get { return m_kLocalPos; } set { m_kLocalPos = value; } }
		public Quaternion localRotation { get { return m_kLocalRot; } set { m_kLocalRot = value; } }
		public Vector3 localScale { get { return m_kLocalScale; } set { m_kLocalScale = value; } }

		public Vector3 lossyScale
		{
			get { return m_kParent == null ? m_kLocalScale : Vector3.Scale(m_kParent.lossyScale, m_kLocalScale); }
		}

		public Vector3 position
		{
			get { return m_kParent == null ? m_kLocalPos : m_kParent.TransformPoint(m_kLocalPos); }
			set { m_kLocalPos = m_kParent == null ? value : m_kParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_kParent == null ? m_kLocalRot : m_kParent.rotation * m_kLocalRot; }
			set { m_kLocalRot = m_kParent == null ? value : Quaternion.Inverse(m_kParent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale, as Unity does.</summary>
		public Transform parent
		{
			get { return m_kParent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (m_kParent != null) m_kParent.m_akChild.Remove(this);
				m_kParent = value;
				if (value != null) value.m_akChild.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				m_kLocalScale = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
			}
		}

		public Transform root { get { return m_kParent == null ? this : m_kParent.root; } }
		public int childCount { get { return m_akChild.Count; } }
		public Transform GetChild(int index) { return m_akChild[index]; }

		/// <summary>Finds a child by name, or by a "a/b" path, inactive ones included.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_akChild)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(m_akChild).GetEnumerator(); }
	}
}
