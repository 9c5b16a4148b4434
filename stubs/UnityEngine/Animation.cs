// Stand-in for Unity's legacy Animation (engine not rebuilt): a played clip runs for its length in game time and sends its AnimationEvents; nothing moves.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity's WrapMode also has Once and Clamp (both 1), which this enum lacks. In Step, any mode
	/// other than Loop, PingPong and ClampForever stops and rewinds the state at its end, as Once
	/// does in Unity.
	/// </summary>
	public enum WrapMode
	{
		Default = 0,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		[SerializeField] private float m_Length;
		[SerializeField] private WrapMode m_WrapMode;
		private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationClip()
		{
		}

		// Host-facing: a clip of that name and length in seconds.
		public AnimationClip(string name, float length)
		{
			this.name = name;
			m_Length = length;
		}

		public float length { get { return m_Length; } set { m_Length = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public AnimationEvent[] events { get { return m_Events.ToArray(); } }

		public void AddEvent(AnimationEvent evt)
		{
			int i = 0;
			while (i < m_Events.Count && m_Events[i].time <= evt.time)
			{
				i++;
			}
			m_Events.Insert(i, evt);
		}
	}

	public sealed class AnimationState
	{
		private float m_Time;
		private bool m_Enabled;
		internal float lastTime;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			speed = 1f;
			wrapMode = clip.wrapMode;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float speed { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		// Setting the time skips the events before it.
		public float time { get { return m_Time; } set { m_Time = value; lastTime = value; } }

		// An enabled state plays from its time on.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value && !m_Enabled)
				{
					lastTime = m_Time - 1e-4f;
				}
				m_Enabled = value;
			}
		}

		internal void Rewind()
		{
			m_Time = 0f;
			lastTime = -1e-4f;
		}

		internal void Advance(float t)
		{
			m_Time = t;
		}
	}

	public class Animation : Behaviour
	{
		[SerializeField] private AnimationClip m_Clip;
		[SerializeField] private bool m_PlayAutomatically = true;
		[SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
		[SerializeField] private List<string> m_ClipNames = new List<string>();
		[System.NonSerialized] private List<AnimationState> m_States;

		// The default clip, played by Play() and, when playAutomatically, on enable.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (m_States != null && value != null && FindState(value.name) == null)
				{
					m_States.Add(new AnimationState(value, value.name));
				}
			}
		}
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }

		List<AnimationState> States()
		{
			if (m_States == null)
			{
				m_States = new List<AnimationState>();
				for (int i = 0; i < m_Clips.Count; i++)
				{
					if (m_Clips[i] != null && FindState(m_ClipNames[i]) == null)
					{
						m_States.Add(new AnimationState(m_Clips[i], m_ClipNames[i]));
					}
				}
				if (m_Clip != null && FindState(m_Clip.name) == null)
				{
					m_States.Add(new AnimationState(m_Clip, m_Clip.name));
				}
			}
			return m_States;
		}

		AnimationState FindState(string name)
		{
			foreach (AnimationState s in m_States)
			{
				if (s.name == name)
				{
					return s;
				}
			}
			return null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_Clips.Add(clip);
			m_ClipNames.Add(newName);
			if (m_States != null && FindState(newName) == null)
			{
				m_States.Add(new AnimationState(clip, newName));
			}
		}

		// null when there is no clip of that name.
		public AnimationState this[string name]
		{
			get
			{
				States();
				return FindState(name);
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States())
				{
					if (s.enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool Play()
		{
			return m_Clip != null && Play(m_Clip.name);
		}

		// Stops the other clips; a clip already playing goes on without rewinding.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in m_States)
			{
				if (s != state && s.enabled)
				{
					s.enabled = false;
					s.Rewind();
				}
			}
			if (!state.enabled)
			{
				state.Rewind();
				state.enabled = true;
			}
			state.weight = 1f;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States())
			{
				s.enabled = false;
				s.Rewind();
			}
		}

		private void OnEnable()
		{
			if (m_PlayAutomatically && m_Clip != null)
			{
				Play();
			}
		}

		private void Update()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in States().ToArray())
			{
				if (s.enabled)
				{
					Step(s, dt);
				}
			}
		}

		// Moves the state on by dt, sending the events passed; Once/Default stop and rewind at the end, Loop and
		// PingPong repeat, ClampForever holds the end.
		void Step(AnimationState s, float dt)
		{
			float len = s.length;
			float t = s.time + dt * s.speed;
			WrapMode mode = s.wrapMode;
			// In this stub PingPong wraps back to the start exactly as Loop does, whereas Unity
			// plays a PingPong clip forward and then backward.
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
			{
				while (len > 0f && t > len)
				{
					if (!Fire(s, s.lastTime, len))
					{
						return;
					}
					t -= len;
					s.lastTime = -1e-4f;
				}
				s.Advance(t);
				if (Fire(s, s.lastTime, t))
				{
					s.lastTime = t;
				}
				return;
			}
			bool end = t >= len;
			if (end)
			{
				t = len;
			}
			s.Advance(t);
			if (!Fire(s, s.lastTime, t))
			{
				return;
			}
			s.lastTime = t;
			if (end && mode != WrapMode.ClampForever)
			{
				s.enabled = false;
				s.Rewind();
			}
		}

		// Sends the events with from < time <= to; false when a receiver stopped, rewound or destroyed the state.
		bool Fire(AnimationState s, float from, float to)
		{
			float time = s.time;
			foreach (AnimationEvent e in s.clip.events)
			{
				if (e.time > from && e.time <= to)
				{
					Send(e);
					if (this == null || !s.enabled || s.time != time)
					{
						return false;
					}
				}
			}
			return true;
		}

		// Unity passes the parameter that matches the receiver's: string, float, int, the event itself, or none.
		void Send(AnimationEvent e)
		{
			System.Type param = null;
			bool found = false;
			foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = Messages.Find(mb.GetType(), e.functionName, null);
				if (m != null)
				{
					ParameterInfo[] ps = m.GetParameters();
					param = ps.Length == 1 ? ps[0].ParameterType : null;
					found = true;
					break;
				}
			}
			if (!found)
			{
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver on " + gameObject.name);
				return;
			}
			if (param == null)
			{
				gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
				return;
			}
			// A receiver whose parameter is a UnityEngine.Object gets null here, since this
			// AnimationEvent has no objectReferenceParameter. Unity passes that field to such a
			// receiver.
			object value = null;
			if (param == typeof(string))
			{
				value = e.stringParameter;
			}
			else if (param == typeof(float))
			{
				value = e.floatParameter;
			}
			else if (param == typeof(int))
			{
				value = e.intParameter;
			}
			else if (param.IsEnum)
			{
				value = System.Enum.ToObject(param, e.intParameter);
			}
			else if (param == typeof(AnimationEvent))
			{
				value = e;
			}
			gameObject.SendMessage(e.functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
