// Stand-in of the Unity 4 engine (not Unity): legacy Animation with clips that have a length and
// events, states whose time advances each frame, cross-fades and blends; Animator records the
// state it was told to play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	/// <summary>A clip has no curves here: only its length, wrap mode and events.</summary>
	public sealed class AnimationClip : Object
	{
		/// <summary>
		/// A field the host sets in this stub; in Unity an AnimationClip's length is read-only and
		/// comes from the clip's curves.
		/// </summary>
		public float length;
		public WrapMode wrapMode;
		internal List<AnimationEvent> m_akEvent = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { m_akEvent.Add(evt); m_akEvent.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	public sealed class AnimationState
	{
		internal Animation m_kOwner;
		internal float m_fTargetWeight, m_fFadeSpeed;
		internal bool m_bStopAtZero;
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public bool enabled;
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }

		internal WrapMode Wrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (clip.wrapMode != WrapMode.Default) return clip.wrapMode;
				return m_kOwner.wrapMode;
			}
		}

		internal void Fade(float target, float fadeLength, bool stopAtZero)
		{
			m_fTargetWeight = target;
			m_bStopAtZero = stopAtZero;
			if (fadeLength <= 0f) { weight = target; m_fFadeSpeed = 0f; }
			else m_fFadeSpeed = Math.Abs(target - weight) / fadeLength;
			if (stopAtZero && weight <= 0f) { enabled = false; time = 0f; }
		}
	}

	public sealed class Animation : Behaviour
	{
		List<AnimationState> m_akState = new List<AnimationState>();
		internal bool m_bLive;
		public AnimationClip clip;

		internal void Enable() { m_bLive = true; if (clip != null) Play(); }
		internal void Disable() { m_bLive = false; Stop(); }
		public WrapMode wrapMode;

		public void AddClip(AnimationClip clip, string newName)
		{
			m_akState.RemoveAll(s => s.name == newName);
			m_akState.Add(new AnimationState { m_kOwner = this, clip = clip, name = newName });
			if (this.clip == null) this.clip = clip;
		}

		public AnimationState this[string name]
		{
			get { return m_akState.Find(s => s.name == name); }
		}

		public bool isPlaying { get { return m_akState.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		static void Begin(AnimationState s)
		{
			if (!s.enabled) { s.enabled = true; s.time = 0f; }
		}

		/// <summary>Plays the default clip, stopping the others of its layer.</summary>
		public bool Play()
		{
			if (clip == null) return false;
			AnimationState s = m_akState.Find(x => x.clip == clip);
			return s != null && Play(s.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in m_akState)
				if (o != s && o.layer == s.layer) { o.enabled = false; o.time = 0f; o.weight = 0f; }
			Begin(s);
			s.Fade(1f, 0f, false);
			return true;
		}

		/// <summary>Fades the state in and the others of its layer out over fadeLength seconds.</summary>
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState s = this[animation];
			if (s == null) return;
			foreach (AnimationState o in m_akState)
				if (o != s && o.layer == s.layer && o.enabled) o.Fade(0f, fadeLength, true);
			Begin(s);
			s.Fade(1f, fadeLength, false);
		}

		/// <summary>Fades the state's weight to targetWeight, leaving the others as they are.</summary>
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = this[animation];
			if (s == null) return;
			Begin(s);
			s.Fade(targetWeight, fadeLength, false);
		}

		public void Stop() { foreach (AnimationState s in m_akState) { s.enabled = false; s.time = 0f; s.weight = 0f; } }

		/// <summary>Moves each playing state on; a clip that does not loop stops at its length.
		/// Each event whose time is passed sends its function to this object.</summary>
		internal void Advance(float dt)
		{
			foreach (AnimationState s in m_akState.ToArray())
			{
				if (!s.enabled) continue;
				if (s.m_fFadeSpeed > 0f)
				{
					float step = s.m_fFadeSpeed * dt;
					s.weight = s.weight < s.m_fTargetWeight ? Math.Min(s.weight + step, s.m_fTargetWeight) : Math.Max(s.weight - step, s.m_fTargetWeight);
					if (s.weight == s.m_fTargetWeight) s.m_fFadeSpeed = 0f;
					if (s.m_bStopAtZero && s.weight <= 0f) { s.enabled = false; s.time = 0f; continue; }
				}
				float from = s.time, to = s.time + dt * s.speed, len = s.clip.length;
				WrapMode w = s.Wrap;
				// PingPong runs here as Loop, always forward, so each cycle fires its events in
				// rising time order; Unity plays every second cycle backwards.
				bool bLoop = w == WrapMode.Loop || w == WrapMode.PingPong;
				if (bLoop && len > 0f)
				{
					for (float start = (float)Math.Floor(from / len) * len; start < to; start += len)
						Fire(s.clip, from - start, to - start);
					s.time = to;
				}
				else if (to >= len)
				{
					Fire(s.clip, from, len);
					if (w == WrapMode.ClampForever) s.time = len;
					else { s.enabled = false; s.time = 0f; }
				}
				else
				{
					Fire(s.clip, from, to);
					s.time = to;
				}
			}
		}

		void Fire(AnimationClip c, float from, float to)
		{
			foreach (AnimationEvent e in c.m_akEvent.ToArray())
				if ((e.time > from || (from == 0f && e.time == 0f)) && e.time <= to && !m_bDestroyed)
					gameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
		}

		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			Animation a = (Animation)copy;
			a.wrapMode = wrapMode;
			foreach (AnimationState s in m_akState) a.AddClip(s.clip, s.name);
			a.clip = clip;
		}
	}

	/// <summary>Mecanim's animator: it only records the state it was told to play.</summary>
	public sealed class Animator : Behaviour
	{
		internal string m_strState;
		public void Play(string stateName) { m_strState = stateName; }
		internal override void CopyTo(Component copy, Func<object, object> map) { ((Animator)copy).m_strState = m_strState; }
	}

	public sealed class AudioClip : Object
	{
		/// <summary>
		/// A field the host sets in this stub; in Unity an AudioClip's length is read-only and
		/// comes from the loaded sound.
		/// </summary>
		public float length;
	}

	/// <summary>Plays for its clip's length (or until stopped when it loops); no sound is made.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		float m_fTime;
		public bool isPlaying { get; private set; }

		public void Play() { if (clip != null) { isPlaying = true; m_fTime = 0f; } }
		public void Stop() { isPlaying = false; m_fTime = 0f; }

		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			m_fTime += dt;
			if (m_fTime >= clip.length)
			{
				if (loop && clip.length > 0f) m_fTime %= clip.length;
				else Stop();
			}
		}

		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			AudioSource a = (AudioSource)copy;
			a.clip = clip; a.loop = loop; a.volume = volume;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float startLifetime = 5f;
		internal bool m_bPlaying;
		/// <summary>
		/// withChildren is ignored and nothing is emitted in this stub; in Unity, true also plays
		/// or stops the child particle systems.
		/// </summary>
		public void Play(bool withChildren) { m_bPlaying = true; }
		public void Stop(bool withChildren) { m_bPlaying = false; }
		internal override void CopyTo(Component copy, Func<object, object> map) { ((ParticleSystem)copy).startLifetime = startLifetime; }
	}
}
