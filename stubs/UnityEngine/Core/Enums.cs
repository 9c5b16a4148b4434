// Stand-in for UnityEngine's small enums (engine not rebuilt): SendMessageOptions and Space.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum Space
	{
		World = 0,
		Self = 1
	}
}
