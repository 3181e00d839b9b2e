// Stand-in of the Unity 4 engine (not Unity): rendering, physics, navigation and asset types held as
// plain state. No renderer, no physics engine: a ray hits only a collider given a box (Host.SetColliderBox), which
// none of the host's colliders has; the camera maths are computed.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public sealed class Sprite : Object
	{
		public Bounds bounds;
	}

	public sealed class Shader : Object { }

	/// <summary>Keeps its values by name.</summary>
	public class Material : Object
	{
		Dictionary<string, float> m_kFloat = new Dictionary<string, float>();
		Dictionary<string, Vector4> m_kVector = new Dictionary<string, Vector4>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			m_kFloat = new Dictionary<string, float>(source.m_kFloat);
			m_kVector = new Dictionary<string, Vector4>(source.m_kVector);
		}
		public float GetFloat(string propertyName) { float v; return m_kFloat.TryGetValue(propertyName, out v) ? v : 0f; }
		public void SetFloat(string propertyName, float value) { m_kFloat[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { Vector4 v; return m_kVector.TryGetValue(propertyName, out v) ? v : Vector4.zero; }
		public void SetVector(string propertyName, Vector4 value) { m_kVector[propertyName] = value; }
	}

	public class Renderer : Component
	{
		Material m_kMaterial;
		bool m_bOwnMaterial;
		public Material sharedMaterial;

		/// <summary>The renderer's own copy of its shared material, made on first use, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!m_bOwnMaterial && sharedMaterial != null) { m_kMaterial = new Material(sharedMaterial); m_bOwnMaterial = true; }
				return m_kMaterial;
			}
			set { m_kMaterial = value; m_bOwnMaterial = true; }
		}

		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			Renderer r = (Renderer)copy;
			r.sharedMaterial = sharedMaterial;
			if (m_bOwnMaterial) r.material = m_kMaterial;
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			base.CopyTo(copy, map);
			((SpriteRenderer)copy).sprite = sprite; ((SpriteRenderer)copy).color = color;
		}
	}

	public sealed class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			base.CopyTo(copy, map);
			SkinnedMeshRenderer s = (SkinnedMeshRenderer)copy;
			s.bones = (Transform[])Runtime.CopyValue(bones, map);
			s.updateWhenOffscreen = updateWhenOffscreen;
		}
	}

	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		/// <summary>The transform's x/y place it on the screen (0 to 1), offset by the pixel inset.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			Rect rc = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			return rc.Contains(screenPosition);
		}
		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			GUITexture g = (GUITexture)copy;
			g.texture = texture; g.pixelInset = pixelInset; g.color = color;
		}
	}

	/// <summary>A perspective camera; the screen-to-world calls are plain camera maths.</summary>
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

		/// <summary>The first active camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Runtime.SceneObjects())
					if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}

		/// <summary>The direction, in camera space, through a screen point (pixels, origin bottom-left).</summary>
		Vector3 LocalDir(Vector3 p)
		{
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f), aspect = (float)Screen.width / Screen.height;
			return new Vector3((p.x / Screen.width * 2f - 1f) * h * aspect, (p.y / Screen.height * 2f - 1f) * h, 1f);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, transform.rotation * LocalDir(position));
		}

		/// <summary>position.z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * (LocalDir(position) * position.z);
		}

		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			Camera c = (Camera)copy;
			c.fieldOfView = fieldOfView;
		}
	}

	public struct Ray
	{
		Vector3 m_kOrigin, m_kDirection;
		public Ray(Vector3 origin, Vector3 direction) { m_kOrigin = origin; m_kDirection = direction.normalized; }
		public Vector3 origin { get { return m_kOrigin; } set { m_kOrigin = value; } }
		public Vector3 direction { get { return m_kDirection; } set { m_kDirection = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_kOrigin + m_kDirection * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		/// <summary>An axis-aligned box of this size around the transform's position, scaled by it;
		/// a collider of size zero is never hit.</summary>
		internal Vector3 m_kSize;

		/// <summary>Where the ray enters the box within the distance; a ray that starts inside the
		/// box does not hit it, as in Unity.</summary>
		internal bool Raycast(Ray ray, float distance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			if (m_kSize == Vector3.zero) return false;
			Vector3 h = Vector3.Scale(m_kSize, transform.lossyScale) * 0.5f, o = ray.origin - transform.position, d = ray.direction;
			float[] ao = { o.x, o.y, o.z }, ad = { d.x, d.y, d.z }, ah = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
			float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
			int iAxis = -1;
			for (int i = 0; i < 3; ++i)
			{
				if (ad[i] == 0f) { if (Math.Abs(ao[i]) > ah[i]) return false; continue; }
				float t1 = (-ah[i] - ao[i]) / ad[i], t2 = (ah[i] - ao[i]) / ad[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tIn) { tIn = t1; iAxis = i; }
				tOut = Math.Min(tOut, t2);
			}
			if (iAxis < 0 || tIn < 0f || tIn > tOut || tIn > distance) return false;
			float s = -Math.Sign(ad[iAxis]);
			hit.normal = new Vector3(iAxis == 0 ? s : 0f, iAxis == 1 ? s : 0f, iAxis == 2 ? s : 0f);
			hit.point = ray.GetPoint(tIn);
			hit.distance = tIn;
			hit.collider = this;
			return true;
		}

		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			((Collider)copy).isTrigger = isTrigger; ((Collider)copy).m_kSize = m_kSize;
		}
	}
	public class Collider2D : Component { }

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// <summary>Move moves the transform by the motion; there is nothing to collide with.</summary>
	public sealed class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			return CollisionFlags.None;
		}
		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			base.CopyTo(copy, map);
			CharacterController c = (CharacterController)copy;
			c.center = center; c.radius = radius;
		}
	}

	/// <summary>No physics engine: a ray finds the active colliders whose box it enters; points
	/// find nothing.</summary>
	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> akHit = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				RaycastHit hit;
				if (c.Raycast(ray, distance, out hit)) akHit.Add(hit);
			}
			return akHit.ToArray();
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point) { return null; }
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	/// <summary>Keeps its destination and a straight path to it (there is no nav mesh), and walks
	/// the transform along it at its speed while updatePosition is on.</summary>
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updatePosition = true, updateRotation = true;
		public Vector3 destination { get; private set; }
		public bool hasPath { get; private set; }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.corners = new Vector3[] { transform.position, targetPosition };
			return true;
		}

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		internal void Advance(float dt)
		{
			if (!hasPath || !enabled) return;
			Vector3 d = destination - transform.position;
			float step = speed * dt;
			if (d.magnitude <= Math.Max(step, stoppingDistance)) { if (updatePosition) transform.position = destination; hasPath = false; return; }
			if (updatePosition) transform.position = transform.position + d.normalized * step;
			if (updateRotation) transform.rotation = Quaternion.LookRotation(new Vector3(d.x, 0, d.z));
		}
	}

	/// <summary>Assets under a Resources path, put there by Host.AddResource.</summary>
	public static class Resources
	{
		internal static Dictionary<string, Object> ms_kAssets = new Dictionary<string, Object>();
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			return ms_kAssets.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	/// <summary>Reads file:// URLs and plain paths; any other URL ends with error set.</summary>
	public sealed class WWW
	{
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : (url.Contains("://") ? null : url);
			try
			{
				if (path == null) error = "Couldn't resolve host " + url;
				else bytes = File.ReadAllBytes(path);
			}
			catch (IOException e) { error = e.Message; }
			catch (UnauthorizedAccessException e) { error = e.Message; }
			isDone = true;
		}
	}
}
