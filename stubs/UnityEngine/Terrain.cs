// Stand-in for Unity's Terrain and TerrainData (engine not rebuilt): data and neighbours kept, nothing drawn.
namespace UnityEngine
{
	public class Terrain : Behaviour
	{
		[SerializeField] private TerrainData m_TerrainData;
		[System.NonSerialized] internal Terrain left, top, right, bottom;

		public TerrainData terrainData { get { return m_TerrainData; } set { m_TerrainData = value; } }

		public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}
	}

	public class TerrainData : Object
	{
		[SerializeField] private int m_HeightmapResolution = 33;

		public int heightmapWidth { get { return m_HeightmapResolution; } }
		public int heightmapHeight { get { return m_HeightmapResolution; } }
	}
}
