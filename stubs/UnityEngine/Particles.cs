// Stand-in for Unity's ParticleSystem and legacy ParticleEmitter (engine not rebuilt): no particles; a system plays for its duration.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[SerializeField] private float m_Duration = 5f;
		[SerializeField] private bool m_Loop = true;
		[System.NonSerialized] private bool m_Playing;
		[System.NonSerialized] private float m_Time;

		public float duration { get { return m_Duration; } set { m_Duration = value; } }

		// Plays this system and the ones below it.
		public void Play()
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
			{
				ps.m_Playing = true;
				ps.m_Time = 0f;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
			{
				ps.m_Playing = false;
			}
		}

		private void Update()
		{
			if (m_Playing)
			{
				m_Time += Time.deltaTime;
				if (!m_Loop && m_Time >= m_Duration)
				{
					m_Playing = false;
				}
			}
		}
	}

	public class ParticleEmitter : Component
	{
		public void Emit()
		{
		}
	}
}
