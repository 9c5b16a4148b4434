// Stand-in for the engine's start-up state of physics, camera, shader and quality settings (engine not rebuilt): lets a host or test start afresh.
namespace UnityEngine
{
	internal static class EngineSideState
	{
		// Clears what Engine.Reset does not reach: trigger contacts, Camera.current, shader keywords and LOD, quality level.
		internal static void Reset()
		{
			Physics.ResetTriggers();
			Camera.SetupCurrent(null);
			Shader.ResetGlobals();
			QualitySettings.SetQualityLevel(0, true);
			QualitySettings.masterTextureLimit = 0;
		}
	}
}
