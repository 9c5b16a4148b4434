// Level_03_SceneLoader: the loading screen; SceneLoader fills its bar (a fake four-second one
// without a Pro licence) and loads GameMaster.LevelToLoad.
using UnityEngine;

namespace Host
{
	public static class SceneLoaderScene
	{
		public static void Build()
		{
			// Returns the GameMaster already alive when arriving from another scene. If none
			// exists, this scene counts as a non-direct start, so a new GameMaster keeps
			// GameData.GameLevelToLoad as its target instead of this scene.
			Persistent.EnsureGameMaster(AllScenes.Level_03_SceneLoader);

			GameObject cam = Host.Build.Go("Main Camera");
			cam.tag = "MainCamera";
			Host.Build.Add<Camera>(cam);

			Camera uiCamera;
			GameObject panel = Host.Build.UIRoot("UI Root", out uiCamera, new Vector3(0f, 100f, 0f));
			Host.Build.Sprite(panel, "Background", "Loading_Background", Vector2.zero);
			GameObject barGo = Host.Build.Go("LoadingBar", panel, new Vector3(0f, -0.7f, 0f));
			UIFilledSprite bar = Host.Build.Add<UIFilledSprite>(barGo);
			bar.spriteName = "Loading_Bar";
			// The bar starts empty. SceneLoader, which is handed it below, moves it from there.
			bar.fillAmount = 0f;

			GameObject loader = Host.Build.Go("SceneLoader");
			GameObject textGo = Host.Build.Go("LoadingText", loader);
			GUIText text = Host.Build.Add<GUIText>(textGo);
			Host.Build.Add<SceneLoader>(loader,
				("loadingText", text),
				("loadingBar", bar));
		}
	}
}
