// Level_02_MainMenu: the GameMaster object, the texts, the audio and the debug node (kept across loads), the
// settings, and the menu's model, view and controller with the NGUI buttons, sliders and
// checkbox wired to them.
using UnityEngine;

namespace Host
{
	public static class MainMenuScene
	{
		// MainMenuController's private handlers, as the buttons' UIButtonMessage.functionName and the
		// sliders' and checkbox's eventReceiver functionName named them.
		public const string NewGameMethod = "newGame";
		public const string ContinueMethod = "continueGame";
		public const string HotSeatMethod = "showMoreGames";
		public const string QuitMethod = "quitGame";
		public const string QualityMethod = "changeQuality";
		public const string FacebookMethod = "showFacebook";
		public const string NewsMethod = "showWeldedexNews";
		public const string LanguageMethod = "changeLanguage";
		public const string MusicMethod = "musicVolumeChanged";
		public const string SoundMethod = "soundVolumeChanged";
		public const string FreeCameraMethod = "freeCameraChanged";
		// Options, credits and shop reach MainMenuModel's public (empty) methods directly.
		public const string OptionsMethod = "showOptions";
		public const string CreditsMethod = "showCredits";
		public const string ShopMethod = "showShop";

		public static void Build()
		{
			Persistent.Settings();
			Persistent.EnsureGameMaster(AllScenes.Level_02_MainMenu);
			Persistent.EnsureLanguage();
			// The music (kept across loads; its picker plays SoundsSettings' menu playlist here) and the
			// permanent debug node, made by the first scene that has them. The SoundController comes from
			// the preloader only: made here on a direct start, its OnLevelWasLoaded would run before its
			// Start (see Services.EnsureSound), so a direct start goes without it, as a campaign level does.
			Services.EnsureMusic();
			Services.EnsureDebugTools();

			GameObject cam = Host.Build.Go("Main Camera");
			cam.tag = "MainCamera";
			Host.Build.Add<Camera>(cam);

			Camera uiCamera;
			GameObject panel = Host.Build.UIRoot("UI Root", out uiCamera, new Vector3(0f, 100f, 0f));
			GameObject menu = Host.Build.Go("MainMenu", panel);
			GameObject model = Host.Build.Go("Model", menu);
			GameObject view = Host.Build.Go("View", menu);

			// Left column: the game.
			Host.Build.Button(menu, "NewGame", new Vector2(0f, 0.6f), menu, NewGameMethod, "MainMenu_NewGame");
			Host.Build.Button(menu, "Continue", new Vector2(0f, 0.45f), menu, ContinueMethod, "MainMenu_Continue");
			GameObject hotSeat = Host.Build.Button(menu, "HotSeat", new Vector2(0f, 0.3f), menu, HotSeatMethod, "MainMenu_MoreGames");
			// Its caption is longer in Polish: the label's scale follows the language.
			Host.Build.Add<LocalizationDependentScale>(hotSeat.transform.Find("Label").gameObject,
				("scalePerLocalizationPairs", new[]
				{
					Fields.New<LocalizationDependentScale.ScaleForLocalization>(("language", LocalizationDependentScale.Localizations.English), ("targetScale", GameData.HotSeatLabelScaleEnglish)),
					Fields.New<LocalizationDependentScale.ScaleForLocalization>(("language", LocalizationDependentScale.Localizations.Polish), ("targetScale", GameData.HotSeatLabelScalePolish)),
				}));
			// HotSeatsData, which the hot-seat button starts the game through, and FightTests.
			MultiplayerScene.SideHolders(null);
			// The menu's own debug node (not kept across loads, as its button's target is not): the quick
			// test fight's button, which sends setupTestGame to FightTests.
			GameObject debug = Host.Build.Go("MenuDebugTools", menu);
			Host.Build.Add<DebugNode>(debug, ("permamentNode", false));
			Host.Build.Button(debug, "TestFightButton", new Vector2(1.2f, -0.75f), GameObject.Find("FightTests"), "setupTestGame", null, "Debug_Button");
			Host.Build.Button(menu, "Options", new Vector2(0f, 0.15f), model, OptionsMethod, "MainMenu_Options");
			Host.Build.Button(menu, "Credits", new Vector2(0f, 0f), model, CreditsMethod, "MainMenu_Credits");
			Host.Build.Button(menu, "Quit", new Vector2(0f, -0.15f), menu, QuitMethod, "MainMenu_Quit");

			// Right column: options.
			Host.Build.Button(menu, "Quality", new Vector2(1f, 0.6f), menu, QualityMethod, "MainMenu_Quality");
			UILabel qualityLevel = Host.Build.Label(menu, "QualityLevel", "", new Vector2(1f, 0.5f));
			Host.Build.LocalizedLabel(menu, "MusicLabel", "MainMenu_Music", new Vector2(1f, 0.35f));
			UISlider music = Host.Build.Slider(menu, "MusicSlider", new Vector2(1f, 0.27f), menu, MusicMethod);
			Host.Build.LocalizedLabel(menu, "SoundLabel", "MainMenu_Sound", new Vector2(1f, 0.15f));
			UISlider sound = Host.Build.Slider(menu, "SoundSlider", new Vector2(1f, 0.07f), menu, SoundMethod);
			Host.Build.LocalizedLabel(menu, "FreeCameraLabel", "MainMenu_FreeCamera", new Vector2(1f, -0.05f));
			UICheckbox freeCamera = Host.Build.Checkbox(menu, "FreeCamera", new Vector2(1f, -0.13f), menu, FreeCameraMethod);

			// Far left: language, links, shop.
			Host.Build.LocalizedLabel(menu, "LanguageLabel", "MainMenu_Language", new Vector2(-1f, 0.6f));
			UISprite languageIcon = Host.Build.Sprite(menu, "LanguageIcon", "", new Vector2(-1f, 0.5f));
			string[] languages = { "English", "Polish" };
			for (int i = 0; i < languages.Length; i++)
			{
				GameObject flag = Host.Build.Go(languages[i], menu, new Vector3(-1.2f + 0.4f * i, 0.35f, 0f));
				Host.Build.Hitbox(flag, 0.3f, 0.12f);
				Host.Build.Sprite(flag, "Flag", "Flag_" + languages[i], Vector2.zero);
				Host.Build.Add<UIButtonMessage>(flag, ("target", menu), ("functionName", LanguageMethod));
				Host.Build.Add<ChangeLanguageOnClick>(flag, ("languageIndex", i));
			}
			Host.Build.Button(menu, "Facebook", new Vector2(-1f, -0.5f), menu, FacebookMethod, null, "Icon_Facebook");
			Host.Build.Button(menu, "News", new Vector2(-1f, -0.65f), menu, NewsMethod, null, "Icon_News");
			Host.Build.Button(menu, "Shop", new Vector2(-1f, -0.8f), model, ShopMethod, null, "Icon_Shop");

			// Over everything while the menu is locked.
			GameObject blockingLayer = Host.Build.Go("BlockingLayer", menu, new Vector3(0f, 0f, -0.5f));
			Host.Build.Hitbox(blockingLayer, 4f, 3f);
			blockingLayer.SetActive(false);

			// The menu's MVC: the controller on the menu object the buttons send to, the model and the
			// view under it (on the same object as the controller, SendMessage would reach the model's
			// methods of the same names too, and every click would act twice).
			Host.Build.Add<MainMenuModel>(model);
			Host.Build.Add<MainMenuView>(view,
				("musicSlider", music),
				("soundSlider", sound),
				("qualityLevel", qualityLevel),
				("blockingLayer", blockingLayer),
				("languageIcon", languageIcon),
				("cameraCheckbox", freeCamera),
				("particles", new ParticleSystem[0]));
			Host.Build.Add<MainMenuController>(menu);
		}
	}
}
