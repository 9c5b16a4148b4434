// Level_01_Preloader: the Preloader with its movie paths; its Start plays the promo movie and loads
// the main menu.
using UnityEngine;

namespace Host
{
	public static class PreloaderScene
	{
		public static void Build()
		{
			GameObject go = Host.Build.Go("Preloader");
			Host.Build.Add<Preloader>(go,
				("pathToIOSPromoMovie", GameData.PromoMovieIOS),
				("pathToAndroidPromoMovie", GameData.PromoMovieAndroid));
		}
	}
}
