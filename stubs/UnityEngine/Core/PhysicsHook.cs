// Stand-in for the engine's physics step hook (engine not rebuilt): the physics stand-in fills UpdateTriggersImpl.
namespace UnityEngine
{
	public static partial class Physics
	{
		static partial void UpdateTriggersImpl();

		internal static void UpdateTriggers()
		{
			UpdateTriggersImpl();
		}
	}
}
