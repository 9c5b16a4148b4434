// Level_01_Preloader: the Preloader with its movie paths; its Start plays the promo movie and loads
// the main menu. Also the expansion-data gate of the Android build (ObbDownloader with its info
// text), which loads the scene after it in the build order: that build's preloader.
using UnityEngine;

namespace Host
{
	public static class PreloaderScene
	{
		/// <summary>The gate's scene (start the host with `--scene ObbDownloader`) and the preloader that follows it.</summary>
		public const string ExpansionGateScene = "ObbDownloader";
		public const string AfterGateScene = "Preloader_AfterObbDownloader";

		public static void Build()
		{
			Services.EnsureSound();
			GameObject go = Host.Build.Go("Preloader");
			Host.Build.Add<Preloader>(go,
				("pathToIOSPromoMovie", GameData.PromoMovieIOS),
				("pathToAndroidPromoMovie", GameData.PromoMovieAndroid));
		}

		/// <summary>The first scene of the Android build: it gives the sound services, as the preloader does.</summary>
		public static void BuildExpansionGate()
		{
			Services.EnsureSound();
			GameObject cam = Host.Build.Go("Main Camera");
			cam.tag = "MainCamera";
			Host.Build.Add<Camera>(cam);
			GameObject go = Host.Build.Go("ObbDownloader");
			GameObject textGo = Host.Build.Go("InfoLabel", go);
			GUIText text = Host.Build.Add<GUIText>(textGo);
			Host.Build.Add<ObbDownloader>(go, ("infoLabel", text));
		}
	}
}
