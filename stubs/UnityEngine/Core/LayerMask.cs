// Stand-in for UnityEngine's LayerMask (engine not rebuilt): layer bits and the project's layer names.
namespace UnityEngine
{
	[System.Serializable]
	public struct LayerMask
	{
		// The project's layers (Unity's built-in ones plus those the game's masks use).
		static readonly string[] names = new string[32]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Collision", "Board", "Units", "Terrain", "Arena", "Floor", "", "Bubbles",
			"Player", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", ""
		};

		int m_Mask;

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);
		}
	}
}
