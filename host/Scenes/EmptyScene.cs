// The fallback for a scene of AllScenes without a builder of its own: a camera and the scene's
// settings.
using UnityEngine;

namespace Host
{
	public static class EmptyScene
	{
		public static void Build(AllScenes scene)
		{
			Persistent.Settings();
			Persistent.EnsureGameMaster(scene);
			GameObject cam = Host.Build.Go("Main Camera");
			cam.tag = "MainCamera";
			Host.Build.Add<Camera>(cam);
		}
	}
}
