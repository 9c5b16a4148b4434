// Stand-in for Unity's AudioSource and AudioClip (engine not rebuilt): no sound; a played clip counts as playing for its length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		[SerializeField] private float m_Length;

		public AudioClip()
		{
		}

		// Host-facing: a silent clip of that name and length in seconds.
		public static AudioClip Create(string name, float lengthSeconds)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Length = lengthSeconds;
			return clip;
		}

		public float length { get { return m_Length; } set { m_Length = value; } }
		public bool isReadyToPlay { get { return true; } }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private bool m_Loop;
		[System.NonSerialized] private bool m_Playing;
		[System.NonSerialized] private float m_Time;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = value < 0f ? 0f : value > 1f ? 1f : value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		// True from Play() until the clip's length has passed (unscaled, as sound ignores timeScale), or Stop().
		public bool isPlaying { get { return m_Playing && m_Clip != null && (m_Loop || m_Time < m_Clip.length); } }

		public void Play()
		{
			m_Time = 0f;
			m_Playing = m_Clip != null;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Time = 0f;
		}

		private void OnDisable()
		{
			Stop();
		}

		private void Update()
		{
			if (m_Playing)
			{
				m_Time += Engine.FrameTime;
				if (!isPlaying)
				{
					m_Playing = false;
				}
			}
		}
	}
}
