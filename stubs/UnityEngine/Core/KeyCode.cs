// Stand-in for UnityEngine's KeyCode (engine not rebuilt): key names with Unity's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Alpha0 = 48, Alpha1, Alpha2,
		O = 111, P,
		F2 = 283, F3, F4, F5
	}
}
