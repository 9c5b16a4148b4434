// The battle: the arena (BattleMaster, board, board helpers, battle camera), the battle GUI, the
// battle popup and the fight NPC of a campaign level (CampaignLevelScene.AddBattle), built from the
// reusable BattleSetup that the hot-seat scene uses too.
//
// BattleSetup, for other scene builders:
//   BattleSetup.Arena arena = BattleSetup.BuildArena(parent, battleActive);
//       Under parent (which gets BattleArenaLevelHelper + BattleArena): "BattleCamera" (disabled
//       Camera CameraManager copies in a fight), "EffectsDatabase" (active from the start), and
//       "Battle" (the arena object GameMaster activates; battleActive makes it active at once, as the
//       hot-seat scene needs) holding "Terrain" (BattleTerrain), "BattleMaster" (BattleMaster,
//       BoardInputController, BoardEntityMover, EntityMarksController, BoardAttackArrows,
//       BoardUnitMarker), "ActionCameras" (BattleActionCameras and its camera settings), "Board"
//       (BoardUnitsCreator, BoardUnitsController, BoardElementsRandomizer, BoardHelper; its "Plane"
//       child on layer 9 is what taps on cells hit),
//       "BoardField" (BoardField with its three marker templates) and "Spells" (SpellsLoader,
//       CardsLoader, SpellsController, CardsController, SpellRenderer with the finger detectors,
//       and the "Recognizer" child: PointCloudRegognizer + GesturesHandler). Also under parent:
//       "ArenaCenter" (the fight camera's target, on the board's centre). Needs the settings
//       singletons (BattleSettings...) and CameraManager awake first.
//   BattleGUIController gui = BattleSetup.BuildBattleGui(hubObject);
//       The battle GUI (inactive until StartBattleState enables it) under the GameGUIController's
//       object, every widget set; also the TextPopperSpawner. Set it on the hub as "battleGUI".
//   BattlePopupController popup = BattleSetup.BuildBattlePopup(hubObject);     (hub's "battlePopup")
//   FightPropertiesNPC side = BattleSetup.FightProperties(go, GameData.FightSide);
// Prefabs.RegisterUnits() registers the "Characters/<Type>" unit prefabs, Specials.RegisterAll() the
// special attacks' resources (BuildArena calls both).
//
// Slots other areas fill in their own files (`static partial void X(...)` in BattleSetup):
//   AddSpellsAndCards(Arena)   the EffectsDatabase's spells and cards, the spellbook slots' items
//   AddBattleGui(GameObject battleGui, GameObject hubObject)   more battle-GUI parts
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class CampaignLevelScene
	{
		/// <summary>The last campaign level's battle parts (for tests and other builders of the level).</summary>
		public static BattleSetup.Arena LastArena;

		static partial void AddBattle(Level level)
		{
			// The world map stays on during a fight (BattleMaster's `world` is left empty): its
			// entities are frozen, and the map triggers keep the coroutines that hold the hero.
			BattleSetup.Arena arena = BattleSetup.BuildArena(level.Arena, false);
			Fields.Set(arena.BattleArena, "worldMapObject", level.World);
			LastArena = arena;

			if (level.Hub != null)
			{
				GameObject hubGo = level.Hub.gameObject;
				Fields.Set(level.Hub, "battleGUI", BattleSetup.BuildBattleGui(hubGo));
				Fields.Set(level.Hub, "battlePopup", BattleSetup.BuildBattlePopup(hubGo));
			}
			else
			{
				Debug.LogWarning("Host: no GUI hub; the battle GUI and popup are not built");
			}

			BattleSetup.FightNpc(level.Triggers, "FightNPC", GameData.FightTriggerCentre, GameData.FightTriggerRadius, GameData.LevelFightNPC, arena);

			// The level's CameraSettings (built with its cameras): the fight camera's profiles let
			// the player pinch-zoom.
			foreach (GameObject go in Engine.AllGameObjects)
			{
				CameraSettings settings = go.GetComponent<CameraSettings>();
				if (settings == null)
					continue;
				Fields.Set(settings, "fightCamera", Fields.New<CameraProperties>(("allowPlayerZoom", GameData.FightCameraPlayerZoom)));
				Fields.Set(settings, "fightSquareCamera", Fields.New<CameraProperties>(("allowPlayerZoom", GameData.FightCameraPlayerZoom)));
			}
		}
	}

	public static partial class BattleSetup
	{
		public const int BoardLayer = 9;
		/// <summary>The cover shields' layer: none of the board's own rays (cells 9, units 10, obstacles 12) ask for it.</summary>
		public const int ShieldLayer = 14;

		/// <summary>The parts of a built arena.</summary>
		public sealed class Arena
		{
			public GameObject Root;              // BattleArenaLevelHelper + BattleArena
			public BattleArena BattleArena;
			public GameObject Battle;            // the arena object GameMaster switches on
			public GameObject Terrain;
			public BattleMaster Master;
			public GameObject Board;
			public GameObject BoardPlane;         // layer 9, what a tap on a cell hits
			public BoardField Field;
			public EffectsDatabase Effects;
			public GameObject Spells;             // SpellsLoader, CardsLoader, SpellsController, CardsController
			public GameObject Recognizer;         // PointCloudRegognizer + GesturesHandler
			public SpellRenderer SpellRenderer;   // on Spells, with the finger detectors
			public Camera BattleCamera;
		}

		static partial void AddSpellsAndCards(Arena arena);
		static partial void AddBattleGui(GameObject battleGui, GameObject hubObject);

		#region Arena

		public static Arena BuildArena(GameObject parent, bool battleActive)
		{
			Prefabs.RegisterUnits();
			Specials.RegisterAll();
			var a = new Arena { Root = parent };

			Vector3 boardCentre = GameData.BoardCentre;
			GameObject camGo = Build.Go("BattleCamera", parent, boardCentre + GameData.BattleCameraOffset);
			camGo.transform.rotation = Quaternion.Euler(GameData.BattleCameraAngles);
			a.BattleCamera = Build.Add<Camera>(camGo);
			a.BattleCamera.fieldOfView = GameData.BattleCameraFieldOfView;
			a.BattleCamera.farClipPlane = 200f;
			a.BattleCamera.cullingMask = ~(1 << Build.UILayer);
			a.BattleCamera.enabled = false;
			// The arena centre is the fight camera's target, on the board's centre: FightCamera sets
			// its local z to its battlegroundZPosition and moves its box collider's centre.
			GameObject centre = Build.Go("ArenaCenter", parent, boardCentre);
			centre.layer = WorldMap.IgnoreRaycastLayer;
			Build.Add<BoxCollider>(centre).isTrigger = true;

			// Active from the start: the character card and the dialogue outcomes read it on the map.
			GameObject dbGo = Build.Go("EffectsDatabase", parent);
			a.Effects = Build.Add<EffectsDatabase>(dbGo);

			a.Battle = Build.Go("Battle", parent);
			a.Terrain = Build.Go("Terrain", a.Battle, boardCentre);
			BattleTerrain terrain = Build.Add<BattleTerrain>(a.Terrain);

			// The board: its plane's scale is the board's size in world units (one a cell).
			a.Board = Build.Go("Board", a.Battle, boardCentre);
			a.BoardPlane = Build.Go("Plane", a.Board);
			a.BoardPlane.layer = BoardLayer;
			a.BoardPlane.transform.localScale = new Vector3(GameData.BoardSize.x, 1f, GameData.BoardSize.y);
			BoxCollider plane = Build.Add<BoxCollider>(a.BoardPlane);
			plane.size = new Vector3(1f, 0.2f, 1f);
			plane.center = new Vector3(0f, -0.1f, 0f);
			Build.Add<BoardUnitsCreator>(a.Board);
			Build.Add<BoardUnitsController>(a.Board);
			var elements = new List<BoardElement>();
			foreach (var (name, _) in Prefabs.BoardElements)
				elements.Add(Prefabs.Load(Prefabs.BoardElementsFolder + name).GetComponent<BoardElement>());
			Build.Add<BoardElementsRandomizer>(a.Board, ("elements", elements.ToArray()));
			Build.Add<BoardHelper>(a.Board, ("board", a.BoardPlane.transform));

			GameObject fieldGo = Build.Go("BoardField", a.Battle);
			GameObject empty = Marker("EmptyField", fieldGo);
			GameObject taken = Marker("TakenField", fieldGo);
			TakenFieldShield(taken);
			GameObject special = Marker("SpecialField", fieldGo);
			a.Field = Build.Add<BoardField>(fieldGo, ("emptyField", empty), ("takenField", taken), ("specialField", special));

			GameObject masterGo = Build.Go("BattleMaster", a.Battle);
			a.Master = Build.Add<BattleMaster>(masterGo, ("board", a.Board));
			Build.Add<BoardInputController>(masterGo);
			Build.Add<BoardEntityMover>(masterGo);
			Build.Add<EntityMarksController>(masterGo);
			Build.Add<BoardAttackArrows>(masterGo, ("attackArrowObject", Marker("AttackArrow", masterGo)));
			Build.Add<BoardUnitMarker>(masterGo, ("marker", Marker("UnitMarker", masterGo)));
			GameObject actionCams = Build.Go("ActionCameras", a.Battle);
			Build.Go("ActionCamera1", actionCams, new Vector3(3f, 3f, -4f));
			Build.Go("ActionCamera2", actionCams, new Vector3(-3f, 3f, -4f));
			Build.Add<BattleActionCameras>(actionCams);

			BuildSpells(a);

			a.BattleArena = Build.Add<BattleArena>(parent,
				("battleCamera", a.BattleCamera),
				("arenaCenter", centre),
				("worldMapObject", parent),
				("battleArenaObject", a.Battle),
				("arenas", new List<BattleTerrain> { terrain }));
			Build.Add<BattleArenaLevelHelper>(parent, ("Arena", a.BattleArena));

			AddSpellsAndCards(a);
			a.Battle.SetActive(battleActive);
			return a;
		}

		/// <summary>
		/// The spells and cards machinery the battle states call (SpellsLoader and CardsLoader fill
		/// SpellsController and CardsController from the EffectsDatabase at the battle's start).
		/// </summary>
		static void BuildSpells(Arena a)
		{
			a.Spells = Build.Go("Spells", a.Battle);
			a.Recognizer = Build.Go("Recognizer", a.Spells);
			PointCloudRegognizer recognizer = Build.Add<PointCloudRegognizer>(a.Recognizer);
			Build.Add<GesturesHandler>(a.Recognizer);
			a.Recognizer.SetActive(false);
			// The spell renderer sits with SpellsController: SpellGestureSounds, which the controller
			// adds to itself, needs both on one object.
			Build.Add<FingerDownDetector>(a.Spells);
			Build.Add<FingerMotionDetector>(a.Spells);
			Build.Add<FingerUpDetector>(a.Spells);
			a.SpellRenderer = Build.Add<SpellRenderer>(a.Spells);
			Build.Add<SpellsLoader>(a.Spells, ("recognizer", recognizer));
			Build.Add<CardsLoader>(a.Spells);
			Build.Add<SpellsController>(a.Spells, ("recognizerObject", a.Recognizer), ("spellRenderer", a.SpellRenderer));
			Build.Add<CardsController>(a.Spells);
		}

		/// <summary>
		/// The cover shield of a taken cell: shown (and played) when an obstacle stands next to the
		/// cell (SetupShieldIfTag); crossbow bolts at a unit behind it are weak (its "CoverShield" tag).
		/// </summary>
		static void TakenFieldShield(GameObject taken)
		{
			GameObject shield = Build.Go("Shield", taken);
			shield.tag = "CoverShield";
			shield.layer = ShieldLayer;
			BoxCollider box = Build.Add<BoxCollider>(shield);
			box.size = new Vector3(0.9f, 1.2f, 0.1f);
			box.center = new Vector3(0f, 0.6f, 0f);
			Animation raise = Build.Add<Animation>(shield);
			raise.clip = new AnimationClip("ShieldRaise", 0.5f);
			Build.Add<PlayAnimationOnShield>(shield);
			shield.SetActive(false);
			Build.Add<SetupShieldIfTag>(taken, ("objectToShow", shield), ("obstacleTag", Prefabs.ObstacleTag));
		}

		/// <summary>A marker template left inactive (the board copies it).</summary>
		static GameObject Marker(string name, GameObject parent)
		{
			GameObject go = Build.Go(name, parent);
			Build.Go("Mesh", go);
			go.SetActive(false);
			return go;
		}

		#endregion

		#region Fight NPC

		/// <summary>One side's inspector data on a FightPropertiesNPC added to go.</summary>
		public static FightPropertiesNPC FightProperties(GameObject go, GameData.FightSide side)
		{
			var mage = Fields.New<MageProperties>(
				("hp", side.MageHP),
				("defensePoints", side.MageDefense),
				("dexterityPoints", side.MageDexterity),
				("luckPoints", side.MageLuck),
				("mp", side.MageMP),
				("spellpower", side.MageSpellpower),
				("stackedUnitsMax", side.MageStackedUnitsMax));
			var units = new List<UnitsPropertiesNPC>();
			foreach (var (type, stack) in side.Units)
				units.Add(Fields.New<UnitsPropertiesNPC>(("unitType", type), ("stackedUnits", stack)));
			return Build.Add<FightPropertiesNPC>(go,
				("mageType", side.Mage),
				("mageLevel", side.MageLevel),
				("mageProperties", mage),
				("fightUnits", units),
				("fightMode", side.Mode));
		}

		/// <summary>A side's spells and cards (availableSpells, availableCards), looked up in the arena's database.</summary>
		public static void SpellsAndCards(FightPropertiesNPC props, GameData.FightSide side, EffectsDatabase effects)
		{
			var spells = new List<Spell>();
			var cards = new List<Card>();
			if (effects != null)
			{
				foreach (string s in side.Spells)
				{
					Spell spell = effects.getSpell(s);
					if (spell != null)
						spells.Add(spell);
				}
				foreach (string c in side.Cards)
				{
					Card card = effects.getCard(c);
					if (card != null)
						cards.Add(card);
				}
			}
			Fields.Set(props, "availableSpells", spells);
			Fields.Set(props, "availableCards", cards);
		}

		/// <summary>
		/// A fight NPC on the map: "NAME" with FightNPC, FightPropertiesNPC and a FightTrigger (a
		/// sphere trigger on layer 2, so the hero is pushed back out of it radially) at centre. Its
		/// spells and cards are looked up in the database when the spells slot has filled it.
		/// </summary>
		public static FightNPC FightNpc(GameObject parent, string name, Vector3 centre, float radius, GameData.FightSide side, Arena arena)
		{
			GameObject go = Build.Go(name, parent, centre);
			go.layer = WorldMap.IgnoreRaycastLayer;
			SphereCollider sphere = Build.Add<SphereCollider>(go);
			sphere.isTrigger = true;
			sphere.radius = radius;
			FightPropertiesNPC props = FightProperties(go, side);
			SpellsAndCards(props, side, arena != null ? arena.Effects : null);
			FightNPC npc = Build.Add<FightNPC>(go,
				// The arena object itself, without terrain light-probe data: the units are hidden for
				// their summoning when BattleMaster hands out probe anchors, so they keep the default
				// lighting (BattleMaster warns).
				("battleArena", arena != null ? arena.Battle : null),
				("fightProperties", props),
				("maxMapElementsToGenerate", side.MapElements));
			Build.Add<FightTrigger>(go);
			return npc;
		}

		#endregion

		#region Battle GUI

		static GameObject Panel(GameObject parent, string name, Vector2 at)
		{
			return Build.Go(name, parent, new Vector3(at.x, at.y, 0f));
		}

		/// <summary>
		/// The battle GUI (BattleGUIController + BattleGUIModel + BattleGUIView on "BattleGUI",
		/// inactive) with its buttons, the board input receiver, the unit queue and stack views, the
		/// spellbook, the results screen, the spell/card cast infos and the hit-percent labels; plus
		/// the TextPopperSpawner beside it (active).
		/// </summary>
		public static BattleGUIController BuildBattleGui(GameObject hubObject)
		{
			GameObject go = Build.Go("BattleGUI", hubObject);

			// Behind every widget (further from the UI camera): a press anywhere else reaches the board.
			GameObject input = Build.Go("BattleInputReceiver", go, new Vector3(0f, 0f, 1f));
			Build.Hitbox(input, 4f, 2f);
			Build.Add<UIButtonMessage>(input, ("target", go), ("functionName", "selectPressed"), ("trigger", UIButtonMessage.Trigger.OnPress));
			Build.Add<UIButtonMessage>(input, ("target", go), ("functionName", "selectRelease"), ("trigger", UIButtonMessage.Trigger.OnRelease));

			GameObject dim = Build.Go("Dimming", go);
			UISprite dimSprite = Build.Add<UISprite>(dim);
			dimSprite.spriteName = "Dimming";
			TweenAlpha dimTween = Build.Add<TweenAlpha>(dim);
			dimTween.enabled = false;

			UILabel message = Build.Label(go, "Message", "", new Vector2(0f, 0.9f));

			GameObject skip = Build.Button(go, "SkipButton", new Vector2(1.2f, -0.85f), go, "skip", "Battle_Skip");
			GameObject timeline = Panel(go, "Timeline", new Vector2(0f, -0.95f));
			UIFilledSprite timelineFill = Build.Add<UIFilledSprite>(timeline);
			timelineFill.spriteName = "Timeline";
			GameObject cancel = Build.Button(go, "CancelAttackButton", new Vector2(0.6f, -0.85f), go, "cancelAttack", "Battle_CancelAttack");
			GameObject special = Build.Button(go, "UseSpecialButton", new Vector2(0f, -0.85f), go, "useSpecial", "Battle_UseSpecial");
			GameObject undo = Build.Button(go, "UndoFightButton", new Vector2(-1.2f, 0.85f), go, "undoFight", "Battle_Undo");
			GameObject pause = Build.Button(go, "PauseButton", new Vector2(1.3f, 0.85f), go, "pause", "Battle_Pause");
			GameObject arrange = Build.Button(go, "NextArrangeUnitButton", new Vector2(1.2f, -0.65f), go, "nextUnitArrangeUnit", "Battle_NextUnit");
			arrange.SetActive(false);

			// Mage bars.
			GameObject mana = Panel(go, "Manna", new Vector2(-1.2f, -0.7f));
			UILabel manaLabel = Build.Label(mana, "Label", "", Vector2.zero);
			UISprite manaFill = Build.Sprite(mana, "Fill", "ManaFill", Vector2.zero);
			GameObject hp = Panel(go, "HP", new Vector2(-1.2f, -0.8f));
			UILabel hpLabel = Build.Label(hp, "Label", "", Vector2.zero);
			UISprite hpFill = Build.Sprite(hp, "Fill", "HpFill", Vector2.zero);

			// The spellbook button and the book.
			GameObject spells = Build.Button(go, "SpellsButton", new Vector2(-1.2f, -0.9f), go, "spells", "Battle_Spells");
			TweenColor spellsColor = Build.Add<TweenColor>(spells);
			spellsColor.enabled = false;
			TweenScale spellsScale = Build.Add<TweenScale>(spells);
			spellsScale.enabled = false;
			GameObject book = Panel(go, "Book", Vector2.zero);
			UILabel bookMana = Build.Label(book, "Manna", "", new Vector2(-0.5f, 0.6f));
			UILabel bookHp = Build.Label(book, "HP", "", new Vector2(0.5f, 0.6f));
			GameObject spellsNode = Panel(book, "SpellsNode", Vector2.zero);
			GameObject cardsNode = Panel(book, "CardsNode", Vector2.zero);
			GameObject spellsMark = Build.Button(book, "SpellsBookmark", new Vector2(-0.8f, 0.5f), go, "showSpells", "Battle_SpellsTab");
			GameObject cardsMark = Build.Button(book, "CardsBookmark", new Vector2(-0.8f, 0.3f), go, "showCards", "Battle_CardsTab");
			Build.Button(book, "CloseBookButton", new Vector2(0.8f, 0.6f), go, "closeBook", "Battle_CloseBook");
			SpellSlots spellSlots = Slots<SpellSlots>(spellsNode, "SpellSlots", go, "prevSpells", "nextSpells");
			CardSlots cardSlots = Slots<CardSlots>(cardsNode, "CardSlots", go, null, null);
			book.SetActive(false);
			GameObject textBar = Panel(go, "TextBar", new Vector2(0f, 0.9f));

			// The turn queue and the stacks over the units.
			UnitQueueController queue = UnitQueue(go);
			UnitStackController stacks = UnitStacks(go);

			// Results (the battle-end screen) and the cast infos.
			BattleResultsController results = Results(go);
			SpellcastInfoController spellFail = SpellcastInfo(go, "SpellcastFail");
			SpellcastInfoController spellOk = SpellcastInfo(go, "SpellcastSuccess");
			CardcastInfoController cardFail = CardcastInfo(go, "CardcastFail", "Cardcast_Failed");
			CardcastInfoController cardOk = CardcastInfo(go, "CardcastSuccess", "Cardcast_Success");

			// Hit-percent labels over the foes (templates inactive).
			GameObject infos = Build.Go("InfoLabels", go);
			UILabel hitBase = Build.Label(infos, "HitPercent", "", Vector2.zero);
			hitBase.gameObject.SetActive(false);
			UILabel hitArrows = Build.Label(infos, "HitPercentWithArrows", "", Vector2.zero);
			hitArrows.gameObject.SetActive(false);
			Build.Add<InfoLabelSpawner>(infos, ("hitPercentBase", hitBase), ("hitPercentWithArrowsBase", hitArrows));

			Build.Add<BattleGUIModel>(go,
				("spellSlots", spellSlots),
				("unitStackInfo", stacks),
				("unitQueue", queue),
				("cardSlots", cardSlots));
			Build.Add<BattleGUIView>(go,
				("dimmingBackgroundAlpha", dimTween),
				("spellsObject", spells),
				("spellsObjectColorTween", spellsColor),
				("spellsObjectScaleTween", spellsScale),
				("pauseObject", pause),
				("skipObject", skip),
				("bookObject", book),
				("spellsNode", spellsNode),
				("cardsNode", cardsNode),
				("textBar", textBar),
				("cancelAttack", cancel),
				("useSpecialObject", special),
				("undoFightObject", undo),
				("timelineObject", timeline),
				("timeline", timelineFill),
				("mannaObject", mana),
				("mannaLabel", manaLabel),
				("manaBackFill", manaFill),
				("spellbookMannaLabel", bookMana),
				("hpObject", hp),
				("hpLabel", hpLabel),
				("hpBackFill", hpFill),
				("spellbookHpLabel", bookHp),
				("messageLabel", message),
				("spellsBookmark", spellsMark),
				("cardsBookmark", cardsMark),
				("arrangeUnitNode", arrange));
			BattleGUIController controller = Build.Add<BattleGUIController>(go,
				("resultsController", results),
				("spellcastFail", spellFail),
				("spellcastSucces", spellOk),
				("cardcastFail", cardFail),
				("cardcastSucces", cardOk),
				("BattleInputReciver", input));
			AddBattleGui(go, hubObject);
			go.SetActive(false);
			// The fight's start (GameMaster.StartFight: setRetreatStatus) reaches the view before the
			// GUI is first enabled: its model and view are joined at once, as its OnEnable does.
			controller.setupModelAndView();

			// The text popper (hit messages, HP changes) lives beside the battle GUI, active on the map too.
			GameObject popper = Build.Go("TextPopper", hubObject);
			GameObject popperBase = Build.Go("TextPopperBase", popper);
			UILabel popperLabel = Build.Add<UILabel>(popperBase);
			NGUITextPopper popperTemplate = Build.Add<NGUITextPopper>(popperBase, ("label", popperLabel));
			popperBase.SetActive(false);
			Build.Add<TextPopperSpawner>(popper, ("_textPopperBase", popperTemplate));
			return controller;
		}

		static T Slots<T>(GameObject parent, string name, GameObject gui, string prev, string next) where T : SlotsObject
		{
			GameObject go = Build.Go(name, parent);
			GameObject prevGo = prev != null ? Build.Button(go, "PrevPage", new Vector2(-0.6f, -0.5f), gui, prev) : Build.Go("PrevPage", go);
			GameObject nextGo = next != null ? Build.Button(go, "NextPage", new Vector2(0.6f, -0.5f), gui, next) : Build.Go("NextPage", go);
			var slots = new List<GameObject>();
			for (int i = 0; i < 4; i++)
			{
				GameObject slot = Build.Go("Slot" + (i + 1), go, new Vector3(-0.45f + 0.3f * i, 0f, 0f));
				Build.Label(slot, "Label", "", new Vector2(0f, -0.1f));
				slot.SetActive(false);
				slots.Add(slot);
			}
			return Build.Add<T>(go, ("prevPageObject", prevGo), ("nextPageObject", nextGo), ("availableSlots", slots));
		}

		static UnitQueueController UnitQueue(GameObject gui)
		{
			GameObject go = Build.Go("UnitQueue", gui, new Vector3(0f, -0.75f, 0f));
			var slots = new List<QueueSlot>();
			for (int i = 0; i < 7; i++)
			{
				GameObject slotGo = Build.Go("QueueSlot" + (i + 1), go, new Vector3(-0.6f + 0.2f * i, 0f, 0f));
				UISprite background = Build.Sprite(slotGo, "Background", "", Vector2.zero);
				UISprite image = Build.Sprite(slotGo, "Unit", "", Vector2.zero);
				GameObject stack = Build.Go("Stack", slotGo);
				UILabel stackLabel = Build.Label(stack, "Label", "", new Vector2(0.05f, -0.05f));
				TweenAlpha alpha = Build.Add<TweenAlpha>(slotGo);
				alpha.from = 1f;
				alpha.to = 0f;
				alpha.duration = 0.3f;
				alpha.enabled = false;
				TweenPosition move = Build.Add<TweenPosition>(slotGo);
				move.from = slotGo.transform.localPosition;
				move.to = slotGo.transform.localPosition - new Vector3(0.2f, 0f, 0f);
				move.duration = 0.3f;
				move.enabled = false;
				slots.Add(Build.Add<QueueSlot>(slotGo,
					("background", background), ("unitImage", image), ("stackLabel", stackLabel), ("stackObject", stack)));
			}
			Build.Add<UnitQueueModel>(go);
			Build.Add<UnitQueueView>(go,
				("unitBackground", "QueueUnitBackground"),
				("sorcererBackground", "QueueSorcererBackground"),
				("slots", slots));
			return Build.Add<UnitQueueController>(go);
		}

		static UnitStackController UnitStacks(GameObject gui)
		{
			GameObject go = Build.Go("UnitStacks", gui);
			GameObject green = StackInfo(go, "GreenStack");
			GameObject red = StackInfo(go, "RedStack");
			Build.Add<UnitStackModel>(go);
			Build.Add<UnitStackView>(go, ("greenStackInfo", green), ("redStackInfo", red));
			return Build.Add<UnitStackController>(go);
		}

		static GameObject StackInfo(GameObject parent, string name)
		{
			GameObject go = Build.Go(name, parent);
			Build.Add<UIAnchor>(go);
			Build.Label(go, "Label", "", Vector2.zero);
			GameObject fill = Build.Go("Fill", go);
			Build.Add<UIFilledSprite>(fill).spriteName = "StackFill";
			go.SetActive(false);
			return go;
		}

		static BattleResultsController Results(GameObject gui)
		{
			GameObject go = Build.Go("BattleResults", gui);
			UILabel xp = Build.Label(go, "XP", "", new Vector2(0f, 0.3f));
			UILabel level = Build.Label(go, "Level", "", new Vector2(0.5f, 0.3f));
			var stars = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				stars[i] = Build.Sprite(go, "Star" + (i + 1), "Star", new Vector2(-0.3f + 0.3f * i, 0.6f)).gameObject;
				stars[i].SetActive(false);
			}
			GameObject bar = Build.Go("XPBar", go, new Vector3(0f, 0.2f, 0f));
			UIFilledSprite xpBar = Build.Add<UIFilledSprite>(bar);
			xpBar.spriteName = "XPBar";
			var lostSlots = new List<GameObject>();
			var lostSprites = new List<UISprite>();
			var lostStacks = new List<UILabel>();
			var defeatedSlots = new List<GameObject>();
			var defeatedSprites = new List<UISprite>();
			var defeatedStacks = new List<UILabel>();
			for (int i = 0; i < 4; i++)
			{
				GameObject lost = Build.Go("UnitLost" + (i + 1), go, new Vector3(-0.6f + 0.3f * i, -0.1f, 0f));
				lostSprites.Add(Build.Sprite(lost, "Unit", "", Vector2.zero));
				lostStacks.Add(Build.Label(lost, "Stack", "", new Vector2(0.05f, -0.05f)));
				lostSlots.Add(lost);
				GameObject defeated = Build.Go("UnitDefeated" + (i + 1), go, new Vector3(-0.6f + 0.3f * i, -0.4f, 0f));
				defeatedSprites.Add(Build.Sprite(defeated, "Unit", "", Vector2.zero));
				defeatedStacks.Add(Build.Label(defeated, "Stack", "", new Vector2(0.05f, -0.05f)));
				defeatedSlots.Add(defeated);
			}
			Build.Button(go, "DoneFightButton", new Vector2(0.4f, -0.8f), gui, "doneFight", "Battle_Done");
			Build.Button(go, "RetryButton", new Vector2(-0.4f, -0.8f), gui, "retryFight", "Battle_Retry");
			Build.Add<BattleResultsModel>(go);
			Build.Add<BattleResultsView>(go,
				("xpLabel", xp),
				("startSprites", stars),
				("unitsLostSlots", lostSlots),
				("unitsDefeatedSlots", defeatedSlots),
				("unitsLostSprite", lostSprites),
				("unitsDefeatedSprite", defeatedSprites),
				("unitsLostStacks", lostStacks),
				("unitDefeatedStacks", defeatedStacks),
				("xpBar", xpBar),
				("levelUILabel", level));
			BattleResultsController controller = Build.Add<BattleResultsController>(go);
			go.SetActive(false);
			return controller;
		}

		static SpellcastInfoController SpellcastInfo(GameObject gui, string name)
		{
			GameObject go = Build.Go(name, gui, new Vector3(0f, 0.5f, 0f));
			UISprite icon = Build.Sprite(go, "Icon", "", Vector2.zero);
			UILabel label = Build.Label(go, "Label", "", new Vector2(0f, -0.1f));
			SpellcastInfoController c = Build.Add<SpellcastInfoController>(go, ("spellIcon", icon), ("messageLabel", label));
			go.SetActive(false);
			return c;
		}

		static CardcastInfoController CardcastInfo(GameObject gui, string name, string messageKey)
		{
			GameObject go = Build.Go(name, gui, new Vector3(0f, 0.5f, 0f));
			UISprite icon = Build.Sprite(go, "Icon", "", Vector2.zero);
			UILabel label = Build.Label(go, "Label", "", new Vector2(0f, -0.1f));
			CardcastInfoController c = Build.Add<CardcastInfoController>(go, ("cardIcon", icon), ("messageLabel", label), ("messageKey", messageKey));
			go.SetActive(false);
			return c;
		}

		#endregion

		#region Battle popup

		/// <summary>The popup a fight trigger opens: the enemy mage, up to three enemy stacks, the difficulty word, attack and retreat.</summary>
		public static BattlePopupController BuildBattlePopup(GameObject hubObject)
		{
			GameObject go = Build.Go("BattlePopup", hubObject);
			Build.LocalizedLabel(go, "Title", "BattlePopup_Title", new Vector2(0f, 0.7f));
			UILabel rate = Build.Label(go, "Difficulty", "", new Vector2(0f, 0.5f));
			GameObject mageField = Panel(go, "Mage", new Vector2(-0.6f, 0.1f));
			UISprite mageSprite = Build.Sprite(mageField, "Portrait", "", Vector2.zero);
			UILabel mageLevel = Build.Label(mageField, "Level", "", new Vector2(0f, -0.15f));
			var slots = new List<GameObject>();
			var stacks = new List<UILabel>();
			var sprites = new List<UISprite>();
			for (int i = 0; i < 3; i++)
			{
				GameObject slot = Build.Go("Unit" + (i + 1), go, new Vector3(-0.1f + 0.35f * i, 0.1f, 0f));
				sprites.Add(Build.Sprite(slot, "Portrait", "", Vector2.zero));
				stacks.Add(Build.Label(slot, "Stack", "", new Vector2(0f, -0.15f)));
				slots.Add(slot);
			}
			Build.Button(go, "AttackButton", new Vector2(0.4f, -0.5f), go, "attack", "BattlePopup_Attack");
			GameObject retreat = Build.Button(go, "RetreatButton", new Vector2(-0.4f, -0.5f), go, "retreat", "BattlePopup_Retreat");
			Build.Add<BattlePopupModel>(go);
			Build.Add<BattlePopupView>(go,
				("successRate", rate),
				("mageField", mageField),
				("mageLevel", mageLevel),
				("mageSprite", mageSprite),
				("retreatButton", retreat),
				("unitSlots", slots),
				("unitStack", stacks),
				("unitSprite", sprites));
			BattlePopupController c = Build.Add<BattlePopupController>(go);
			go.SetActive(false);
			return c;
		}

		#endregion
	}
}
