// The GUI root of a campaign level (GameGUIController) with the parts this area owns: the HUD, the
// pause GUI, the two unlock popups, the screen fade, the input blocker, the QTE helpers' placeholders
// and the rate-app popup. CompleteHub gives the hub plain inactive stand-ins for the panels no other
// builder set, so GameGUIController.Start always finds them.
using UnityEngine;

namespace Host
{
	public static partial class CampaignLevelScene
	{
		static partial void AddGui(Level level)
		{
			LevelGui.Build(level);
		}
	}

	public static class LevelGui
	{
		// The private handlers the buttons' UIButtonMessage.functionName named.
		public const string CharacterCardMethod = "characterCard";
		public const string ResumeMethod = "resume";
		public const string RestartLevelMethod = "restartLevel";
		public const string MainMenuMethod = "mainMenu";
		public const string ClosePopupMethod = "close";
		public const string RateMethod = "rate";
		public const string LaterMethod = "later";

		/// <summary>The cutscene whose end starts the level's fight (the battle builder's "FightNPC").</summary>
		public const string FightCutsceneName = "FightCutscene";
		public const string FightNpcName = "FightNPC";

		public static void Build(CampaignLevelScene.Level level)
		{
			GameObject hubGo = Host.Build.Go("GameGUI", level.Gui);
			GameGUIController hub = Host.Build.Add<GameGUIController>(hubGo);
			level.Hub = hub;

			// HUD: the world map's buttons (the shop helper sets its `shop` field).
			GameObject hudGo = Host.Build.Go("HUD", hubGo);
			HUDController hud = Host.Build.Add<HUDController>(hudGo);
			Host.Build.Button(hudGo, "CharacterCardButton", new Vector2(-1.3f, 0.85f), hudGo, CharacterCardMethod, "HUD_CharacterCard");

			// Pause GUI: hidden until the battle GUI's pause shows it.
			GameObject pauseGo = Host.Build.Go("PauseGUI", hubGo);
			PauseGUIController pause = Host.Build.Add<PauseGUIController>(pauseGo);
			Host.Build.Sprite(pauseGo, "Background", "Pause_Background", Vector2.zero);
			Host.Build.LocalizedLabel(pauseGo, "Title", "Pause", new Vector2(0f, 0.5f));
			Host.Build.Button(pauseGo, "Resume", new Vector2(0f, 0.2f), pauseGo, ResumeMethod, "Resume");
			Host.Build.Button(pauseGo, "RestartLevel", new Vector2(0f, 0f), pauseGo, RestartLevelMethod, "PauseGUI_RestartLevel");
			Host.Build.Button(pauseGo, "MainMenu", new Vector2(0f, -0.2f), pauseGo, MainMenuMethod, "PauseGUI_MainMenu");
			pauseGo.SetActive(false);

			UnlockedPopupController unlockedPopup = Popup(hubGo, "UnlockedPopup");
			UnlockedPopupController popup = Popup(hubGo, "Popup");
			// The level-ups in front: taps close them before the unlocks, the last of which may load the next level.
			popup.transform.localPosition = new Vector3(0f, 0f, -1f);

			// Screen fade: a full-screen sprite coloured by the fade, with its decorations.
			GameObject fadeGo = Host.Build.Go("ScreenFade", hubGo);
			UIPanel fadePanel = Host.Build.Add<UIPanel>(fadeGo);
			GameObject fadeSpriteGo = Host.Build.Go("FadePanel", fadeGo);
			UISprite fadeSprite = Host.Build.Add<UISprite>(fadeSpriteGo);
			fadeSprite.spriteName = "Fade";
			ScreeFadePannel fadePannel = Host.Build.Add<ScreeFadePannel>(fadeSpriteGo, ("sprite", fadeSprite));
			UISprite deco = Host.Build.Sprite(fadeSpriteGo, "DefaultDecoration", "Fade_Decoration", Vector2.zero);
			GameObject battleIn = Host.Build.Go("BattleFadeIn", fadeGo);
			Animation battleInAnimation = Host.Build.Add<Animation>(battleIn);
			battleInAnimation.clip = new AnimationClip("BattleFadeIn", GameData.FadeTime);
			battleIn.SetActive(false);
			GameObject battleOut = Host.Build.Go("BattleFadeOut", fadeGo);
			Animation battleOutAnimation = Host.Build.Add<Animation>(battleOut);
			battleOutAnimation.clip = new AnimationClip("BattleFadeOut", GameData.FadeTime);
			battleOut.SetActive(false);
			ScreenFadeController fade = Host.Build.Add<ScreenFadeController>(fadeGo,
				("panel", fadePannel),
				("fadeOutColor", new Color(0f, 0f, 0f, 1f)),
				("fadeInColor", new Color(0f, 0f, 0f, 0f)),
				("fadeOutCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)),
				("fadeInCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)),
				("fadeTime", GameData.FadeTime),
				("nguiPanel", fadePanel),
				("defaultSprite", deco),
				("battleFadeInAnimation", battleInAnimation),
				("battleFadeOutAnimation", battleOutAnimation));
			fadeSpriteGo.SetActive(false);
			deco.gameObject.SetActive(false);

			// Input blocker: a full-screen collider, on while the GUI must not take touches.
			GameObject blockerGo = Host.Build.Go("InputBlocker", hubGo, new Vector3(0f, 0f, -0.5f));
			Host.Build.Hitbox(blockerGo, 4f, 2f);
			NGUIInputBlocker blocker = Host.Build.Add<NGUIInputBlocker>(blockerGo);
			blockerGo.SetActive(false);

			// The connect-points QTE's six anchors (hit on layer 31) and the scrape QTE's texture.
			GameObject connect = Host.Build.Go("ConnectPoints", hubGo);
			for (int i = 1; i <= 6; i++)
			{
				GameObject point = Host.Build.Go(i.ToString(), connect, new Vector3(-1f + 0.4f * (i - 1), 0.3f * ((i % 2) * 2 - 1), 0f));
				point.layer = 31;
				Host.Build.Add<UIAnchor>(point);
				Host.Build.Hitbox(point, 0.1f, 0.1f);
				Host.Build.Sprite(point, "Point", "ConnectPoint", Vector2.zero);
			}
			connect.SetActive(false);

			GameObject helper = Host.Build.Go("HelperTexture", hubGo);
			Host.Build.Go("PivotTop", helper, new Vector3(-0.5f, 0.5f, 0f));
			Host.Build.Go("PivotBottom", helper, new Vector3(0.5f, -0.5f, 0f));
			Host.Build.Add<UITexture>(Host.Build.Go("Texture", helper));
			helper.SetActive(false);

			// Rate-app popup.
			GameObject rateGo = Host.Build.Go("RateApp", hubGo);
			RateAppController rate = Host.Build.Add<RateAppController>(rateGo, ("storeUrl", GameData.StoreUrl));
			Host.Build.Sprite(rateGo, "Background", "Popup_Background", Vector2.zero);
			Host.Build.LocalizedLabel(rateGo, "Question", "RateApp_Question", new Vector2(0f, 0.3f));
			Host.Build.Button(rateGo, "Rate", new Vector2(-0.3f, -0.2f), rateGo, RateMethod, "RateApp_Rate");
			Host.Build.Button(rateGo, "Later", new Vector2(0.3f, -0.2f), rateGo, LaterMethod, "RateApp_Later");
			rateGo.SetActive(false);

			Host.Build.Set(hub,
				("hud", hud),
				("pauseGUI", pause),
				("unlockedPopup", unlockedPopup),
				("popup", popup),
				("fadeController", fade),
				("inputBlocker", blocker),
				("connectPoints", connect),
				("helperTexture", helper),
				("rateAppPopup", rate));

			AddTriggers(level);
		}

		/// <summary>
		/// The map's level loaders (a plain one and one that plays a cutscene first), a cutscene
		/// trigger whose cutscene reveals a quest step, shows a popup and removes a blocker, one whose
		/// cutscene opens the level's fight, and a rate-app trigger; triggers sit on layer 2 so taps on the floor go through them.
		/// </summary>
		static void AddTriggers(CampaignLevelScene.Level level)
		{
			GameObject loader = Trigger(level, "LevelLoaderTrigger", GameData.LevelLoaderAt);
			Host.Build.Add<LevelLoaderTrigger>(loader, ("levelToLoad", GameData.NextLevel(level.Scene, false)));

			CutscenePlayer loaderCutscene = Cutscene(level, "LevelLoaderCutscene", GameData.LoaderCutsceneLength,
				new[] { (0.1f, "BeginCinematicMode", (string)null), (GameData.LoaderCutsceneLength - 0.1f, "EndCinematicMode", (string)null) });
			GameObject cutsceneLoader = Trigger(level, "CutsceneLevelLoaderTrigger", GameData.CutsceneLevelLoaderAt);
			Host.Build.Add<LevelLoaderTrigger>(cutsceneLoader,
				("cutscene", loaderCutscene), ("levelToLoad", GameData.NextLevel(level.Scene, true)));

			CutscenePlayer cutscene = Cutscene(level, "MapCutscene", GameData.MapCutsceneLength, GameData.MapCutsceneEvents);
			GameObject actor = Host.Build.Go("Actor", cutscene.gameObject, new Vector3(0f, 0f, 2f));
			GameObject actorMesh = Prefabs.Mesh(actor);
			Prefabs.Walker(actor, 0.4f);
			Host.Build.Add<WorldEntity>(actor, ("mesh", actorMesh), ("_unitType", BoardEntityType.Undefined));
			Host.Build.Add<EntityAnimationController>(actor, ("animator", actorMesh.GetComponent<Animator>()));

			GameObject quest = Host.Build.Go("QuestProgress", level.World);
			var steps = new GameObject[GameData.MapCutsceneQuestSteps];
			for (int i = 0; i < steps.Length; i++)
			{
				steps[i] = Host.Build.Go("QuestStep" + i, quest);
				steps[i].SetActive(false);
			}
			ProgressUpdater updater = Host.Build.Add<ProgressUpdater>(quest,
				("questTag", GameData.MapCutsceneQuestTag), ("progressObjects", steps));
			Fields.Set(cutscene, "progressUpdaters", new[] { updater });
			Host.Build.Add<PopupElement>(cutscene.gameObject, ("gold", GameData.MapCutsceneRewardGold));
			GameObject blocker = Host.Build.Go("CutsceneBlocker", level.World, GameData.CutsceneTriggerAt + new Vector3(0f, 0f, 3f));
			Host.Build.Add<OnCutsceneFinishedDeactivator>(cutscene.gameObject, ("objectsToDeactivate", new[] { blocker }));

			GameObject cutsceneTrigger = Trigger(level, "CutsceneTrigger", GameData.CutsceneTriggerAt);
			Host.Build.Add<CutsceneTrigger>(cutsceneTrigger, ("cutsceneToPlay", cutscene));

			// A cutscene that opens the level's fight after it (CompleteHub points it at the fight NPC).
			CutscenePlayer fightCutscene = Cutscene(level, FightCutsceneName, GameData.FightCutsceneLength,
				new[] { (0.1f, "BeginCinematicMode", (string)null), (GameData.FightCutsceneLength - 0.1f, "EndCinematicMode", (string)null) });
			GameObject fightCutsceneTrigger = Trigger(level, "FightCutsceneTrigger", GameData.FightCutsceneTriggerAt);
			Host.Build.Add<CutsceneTrigger>(fightCutsceneTrigger, ("cutsceneToPlay", fightCutscene));

			GameObject rateApp = Trigger(level, "RateAppTrigger", GameData.RateAppTriggerAt);
			Host.Build.Add<RateAppTrigger>(rateApp);
		}

		static GameObject Trigger(CampaignLevelScene.Level level, string name, Vector3 at)
		{
			GameObject go = Host.Build.Go(name, level.Triggers, at);
			go.layer = WorldMap.IgnoreRaycastLayer;
			SphereCollider sphere = Host.Build.Add<SphereCollider>(go);
			sphere.radius = GameData.CampaignTriggerRadius;
			sphere.isTrigger = true;
			return go;
		}

		/// <summary>A cutscene: its timeline (an Animation whose events reach CustomActionsActivator) and its CutscenePlayer.</summary>
		static CutscenePlayer Cutscene(CampaignLevelScene.Level level, string name, float seconds, (float time, string method, string argument)[] events)
		{
			GameObject go = Host.Build.Go(name, level.World);
			Host.Build.Add<CustomActionsActivator>(go);
			var clip = new AnimationClip(name, seconds);
			foreach (var (time, method, argument) in events)
				clip.AddEvent(new AnimationEvent { time = time, functionName = method, stringParameter = argument ?? "" });
			Animation animation = Host.Build.Add<Animation>(go);
			animation.clip = clip;
			animation.playAutomatically = false;
			return Host.Build.Add<CutscenePlayer>(go);
		}

		/// <summary>An unlock popup: controller, model and view on one object, hidden; its close button reaches the model.</summary>
		static UnlockedPopupController Popup(GameObject parent, string name)
		{
			GameObject go = Host.Build.Go(name, parent);
			UnlockedPopupController controller = Host.Build.Add<UnlockedPopupController>(go);
			Host.Build.Add<UnlockedPopupModel>(go);
			Host.Build.Sprite(go, "Background", "Popup_Background", Vector2.zero);
			UILabel header = Host.Build.Label(go, "Header", "", new Vector2(0f, 0.4f));
			UILabel description = Host.Build.Label(go, "Description", "", new Vector2(0f, 0.1f));
			UILabel cardName = Host.Build.Label(go, "CardName", "", new Vector2(0f, -0.1f));
			UISprite spellIcon = Host.Build.Sprite(go, "SpellIcon", "", new Vector2(-0.5f, 0.1f));
			UISprite cardIcon = Host.Build.Sprite(go, "CardIcon", "", new Vector2(-0.5f, 0.1f));
			UISprite spellSign = Host.Build.Sprite(go, "SpellSign", "", new Vector2(0.5f, 0.1f));
			GameObject special = Host.Build.Go("SpecialAttackIcon", go);
			Host.Build.Sprite(special, "Icon", "SpecialAttack_Icon", Vector2.zero);
			Host.Build.Add<UnlockedPopupView>(go,
				("descriptionLabel", description),
				("unlockedTextLabel", header),
				("cardNameTextLabel", cardName),
				("spellIconSprite", spellIcon),
				("cardIconSprite", cardIcon),
				("spellSignSprite", spellSign),
				("specialAttackIconNode", special));
			spellIcon.gameObject.SetActive(false);
			cardIcon.gameObject.SetActive(false);
			cardName.gameObject.SetActive(false);
			spellSign.gameObject.SetActive(false);
			special.SetActive(false);
			Host.Build.Button(go, "Close", new Vector2(0f, -0.45f), go, ClosePopupMethod, "Popup_Close");
			go.SetActive(false);
			return controller;
		}

		/// <summary>
		/// Run at the end of a campaign level's build: the fight cutscene gets the level's fight NPC
		/// (built after AddGui) as the fight it starts; every hub panel GameGUIController.Start (and
		/// the code around it) reaches that no builder set gets the plainest working stand-in, an
		/// inactive controller with its model and view.
		/// </summary>
		public static void CompleteHub(CampaignLevelScene.Level level)
		{
			Transform fightCutscene = level.World.transform.Find(FightCutsceneName);
			Transform fightNpc = level.Triggers.transform.Find(FightNpcName);
			if (fightCutscene != null && fightNpc != null)
				Fields.Set(fightCutscene.GetComponent<CutscenePlayer>(), "startFightAfter", fightNpc.GetComponent<FightNPC>());

			GameGUIController hub = level.Hub;
			if (hub == null)
				return;
			GameObject hubGo = hub.gameObject;

			if (hub.DialoguesGUI == null)
			{
				GameObject go = Host.Build.Go("DialoguesGUI", hubGo);
				Host.Build.Add<DialogueModel>(go);
				Host.Build.Add<DialogueView>(go);
				GameObject space = Host.Build.Go("DialogueSpace", go);
				GameObject node = Host.Build.Go("DialogueNode", space);
				node.SetActive(false);
				GameObject cam = Host.Build.Go("DialogueCamera", space);
				Camera dialogueCamera = Host.Build.Add<Camera>(cam);
				dialogueCamera.enabled = false;
				GameObject bg = Host.Build.Go("DialogueBackgroundCamera", space);
				Camera bgCamera = Host.Build.Add<Camera>(bg);
				bg.SetActive(false);
				DialogueController c = Host.Build.Add<DialogueController>(go,
					("dialogueSpace", space), ("dialogueCamera", dialogueCamera), ("dialogueBackgroundCamera", bgCamera));
				go.SetActive(false);
				Fields.Set(hub, "dialoguesGUI", c);
			}
			if (hub.BattleGUI == null)
			{
				GameObject go = Host.Build.Go("BattleGUI", hubGo);
				GameObject results = Host.Build.Go("BattleResults", go);
				BattleResultsController r = Host.Build.Add<BattleResultsController>(results);
				Host.Build.Add<BattleResultsModel>(results);
				Host.Build.Add<BattleResultsView>(results);
				results.SetActive(false);
				Host.Build.Add<BattleGUIModel>(go);
				Host.Build.Add<BattleGUIView>(go);
				BattleGUIController c = Host.Build.Add<BattleGUIController>(go, ("resultsController", r));
				go.SetActive(false);
				Fields.Set(hub, "battleGUI", c);
			}
			if (hub.BattlePopup == null)
			{
				GameObject go = Host.Build.Go("BattlePopup", hubGo);
				Host.Build.Add<BattlePopupModel>(go);
				Host.Build.Add<BattlePopupView>(go);
				BattlePopupController c = Host.Build.Add<BattlePopupController>(go);
				go.SetActive(false);
				Fields.Set(hub, "battlePopup", c);
			}
			if (hub.CharacterCardGUI == null)
			{
				GameObject go = Host.Build.Go("CharacterCard", hubGo);
				go.SetActive(false);
				Host.Build.Add<CharacterCardModel>(go);
				Host.Build.Add<CharacterCardView>(go);
				CharacterCardController c = Host.Build.Add<CharacterCardController>(go);
				Fields.Set(hub, "characterCardGUI", c);
			}
			if (hub.Tutorial == null)
			{
				GameObject go = Host.Build.Go("Tutorial", hubGo);
				go.SetActive(false);
				TutorialController c = Host.Build.Add<TutorialController>(go);
				Fields.Set(hub, "tutorial", c);
			}
			if (hub.Tutorial2 == null)
			{
				GameObject go = Host.Build.Go("Tutorial2", hubGo);
				Host.Build.Add<Tutorial2Model>(go);
				Host.Build.Add<Tutorial2View>(go);
				Tutorial2Controller c = Host.Build.Add<Tutorial2Controller>(go);
				go.SetActive(false);
				Fields.Set(hub, "tutorial2", c);
			}
		}
	}
}
