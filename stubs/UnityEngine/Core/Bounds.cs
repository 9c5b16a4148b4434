// Stand-in for UnityEngine's Bounds (engine not rebuilt): an axis-aligned box.
namespace UnityEngine
{
	[System.Serializable]
	public struct Bounds
	{
		/// <summary>
		/// Unlike Unity, no center or extents property exposes these.
		/// </summary>
		Vector3 m_Center;
		Vector3 m_Extents;

		public Vector3 size
		{
			get { return m_Extents * 2f; }
			set { m_Extents = value * 0.5f; }
		}

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
			set { SetMinMax(value, max); }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
			set { SetMinMax(min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}
	}
}
