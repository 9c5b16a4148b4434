// The scenes of AllScenes whose content later issues build (Intro, the hot-seat scene, the act
// cutscenes, the outros, the credits): for now a camera and the scene's settings.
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
