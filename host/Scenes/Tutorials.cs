// The tutorials of a campaign level: the mage tutorial (TutorialController, its prompts and the
// TutorialInputs laid over the battle GUI's buttons) and the army fight tutorial's view
// (Tutorial2Controller) on the GUI hub; on the prologue also ArmyFightTutorial with its fight (fight
// mode Tutorial2), the card and special-unit button tutorials and the walk tutorial with its target.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class CampaignLevelScene
	{
		static partial void AddTutorials(Level level)
		{
			Tutorials.AddTo(level);
		}
	}

	public static class Tutorials
	{
		/// <summary>Layer WalkToPointTutorial's raycast hits (1 &lt;&lt; 15).</summary>
		public const int WalkTargetLayer = 15;
		/// <summary>Where the walk tutorial's target stands, from the level's start point.</summary>
		public static readonly Vector3 WalkTargetOffset = new Vector3(3f, 0f, 3f);
		public const string LevelUpSound = "LevelUp";

		public static void AddTo(CampaignLevelScene.Level level)
		{
			GameGUIController hub = level.Hub;
			if (hub == null)
				return;
			MageTutorial(level, hub);
			ArmyTutorialView(hub);
			if (level.Scene == AllScenes.Level_04_Prologue)
				PrologueTutorials(level, hub);
		}

		#region the mage tutorial

		static void MageTutorial(CampaignLevelScene.Level level, GameGUIController hub)
		{
			GameObject battleGui = hub.BattleGUI != null ? hub.BattleGUI.gameObject : null;
			GameObject go = Build.Go("Tutorial", hub.gameObject, new Vector3(0f, 0f, -1f));

			// Behind the prompts' buttons, in front of everything else: taps land on nothing else.
			GameObject blocker = Build.Go("TutorialInputBlocker", go, new Vector3(0f, 0f, 0.5f));
			Build.Hitbox(blocker, 4f, 2f);
			blocker.SetActive(false);

			GameObject arrow = Prompt(go, "ShowSpellbookArrow", "Tutorial_OpenSpellbook", new Vector2(0.9f, -0.5f), "Tutorial_Arrow");
			TutorialInput openSpellbook = Input(go, "OpenSpellbook", FindButton(battleGui, "spells"), new Vector2(1.2f, -0.8f));
			GameObject closeSpellbook = FindButton(battleGui, "closeBook") ?? Build.Go("CloseSpellbook", go);

			GameObject pickSpell = Prompt(go, "ShowPickSpell", "Tutorial_PickSpell", new Vector2(0f, 0.7f), "Tutorial_Arrow");
			TutorialInput pickSpellButton = Input(go, "PickSpell", FirstSpellSlot(battleGui), new Vector2(-0.6f, 0.3f));
			GameObject repeatSpell = Prompt(go, "ShowRepeatSpell", "Tutorial_RepeatSpell", new Vector2(0f, 0.7f), "Tutorial_Hand");
			GameObject pickTarget = Prompt(go, "PickTarget", "Tutorial_PickTarget", new Vector2(0f, 0.7f), "Tutorial_Arrow");

			GameObject spellcastInfo = Prompt(go, "SpellcastInfo", "Tutorial_SpellcastInfo", new Vector2(0f, 0.3f), "Tutorial_Panel");
			TutorialInput spellcastInfoButton = Input(go, "SpellcastInfoOK", null, new Vector2(0f, -0.2f), "Tutorial_Continue");
			GameObject castSpeedInfo = Prompt(go, "CastSpeedInfo", "Tutorial_CastSpeedInfo", new Vector2(0f, 0.3f), "Tutorial_Panel");
			TutorialInput castSpeedInfoButton = Input(go, "CastSpeedInfoOK", null, new Vector2(0f, -0.2f), "Tutorial_Continue");
			GameObject castOwnSpell = Prompt(go, "CastOwnSpell", "Tutorial_CastOwnSpell", new Vector2(0f, 0.3f), "Tutorial_Panel");
			TutorialInput castOwnSpellButton = Input(go, "CastOwnSpellOK", null, new Vector2(0f, -0.2f), "Tutorial_Continue");

			GameObject hud = hub.HUD != null ? hub.HUD.gameObject : null;
			GameObject showOpenCard = Prompt(go, "ShowOpenCharacterCard", "Tutorial_OpenCharacterCard", new Vector2(-0.8f, 0.6f), "Tutorial_Arrow");
			TutorialInput openCard = Input(go, "OpenCharacterCard", FindButton(hud, LevelGui.CharacterCardMethod), new Vector2(-1.3f, 0.85f));

			GameObject card = hub.CharacterCardGUI != null ? hub.CharacterCardGUI.gameObject : null;
			var statsInputs = new List<TutorialInput>();
			foreach (string stat in new[] { "magicPlus", "attackPlus", "defensePlus" })
				statsInputs.Add(Input(go, "Stat_" + stat, FindButton(card, stat), new Vector2(0.6f, 0.3f - 0.25f * statsInputs.Count)));
			GameObject statsInfo = Prompt(go, "StatsInfo", "Tutorial_StatsInfo", new Vector2(-0.3f, 0.6f), "Tutorial_Panel");

			TutorialController tutorial = Build.Add<TutorialController>(go,
				("openSpellbookButton", openSpellbook),
				("closeSpellbookButton", closeSpellbook),
				("showSpellbookArrow", arrow),
				("pickSpellButton", pickSpellButton),
				("showPickSpell", pickSpell),
				("showRepeatSpell", repeatSpell),
				("pickTarget", pickTarget),
				("screenInputReciver", blocker),
				("spellcastInfo", spellcastInfo),
				("spellcastInfoButton", spellcastInfoButton),
				("castSpeedInfo", castSpeedInfo),
				("castSpeedInfoButton", castSpeedInfoButton),
				("castOwnSpell", castOwnSpell),
				("CastOwnSpellButton", castOwnSpellButton),
				("openCharacterCard", openCard),
				("showOpenCharacterCard", showOpenCard),
				("statsInputs", statsInputs.ToArray()),
				("statsInfo", statsInfo),
				("levelUpSound", LevelUpSound));
			go.SetActive(false);
			Fields.Set(hub, "tutorial", tutorial);
		}

		/// <summary>A hidden prompt: an arrow or panel sprite with its localized text.</summary>
		static GameObject Prompt(GameObject parent, string name, string textKey, Vector2 at, string spriteName)
		{
			GameObject go = Build.Go(name, parent, new Vector3(at.x, at.y, 0f));
			Build.Sprite(go, "Background", spriteName, Vector2.zero);
			Build.LocalizedLabel(go, "Label", textKey, Vector2.zero);
			go.SetActive(false);
			return go;
		}

		/// <summary>
		/// A hidden TutorialInput laid over a button of the GUI (its ButtonMessage): a tap on it sends
		/// that button's message, then the tutorial's next step.
		/// </summary>
		static TutorialInput Input(GameObject parent, string name, GameObject buttonMessage, Vector2 at, string captionKey = null)
		{
			GameObject go = Build.Go(name, parent, new Vector3(at.x, at.y, -0.1f));
			Build.Hitbox(go, 0.5f, 0.15f);
			if (captionKey != null)
			{
				Build.Sprite(go, "Background", "Button", Vector2.zero);
				Build.LocalizedLabel(go, "Label", captionKey, Vector2.zero);
			}
			// Over the button it stands for, in front of it.
			if (buttonMessage != null)
				go.transform.position = new Vector3(buttonMessage.transform.position.x, buttonMessage.transform.position.y, go.transform.position.z);
			TutorialInput input = Build.Add<TutorialInput>(go, ("ButtonMessage", buttonMessage));
			go.SetActive(false);
			return input;
		}

		/// <summary>The object under root (inactive ones too) whose UIButtonMessage sends functionName.</summary>
		public static GameObject FindButton(GameObject root, string functionName)
		{
			if (root == null)
				return null;
			UIButtonMessage button = root.GetComponentsInChildren<UIButtonMessage>(true).FirstOrDefault(b => b.functionName == functionName);
			return button != null ? button.gameObject : null;
		}

		/// <summary>The spellbook's first slot (a UISlotMessage of the battle GUI's SpellSlots).</summary>
		static GameObject FirstSpellSlot(GameObject battleGui)
		{
			if (battleGui == null)
				return null;
			SpellSlots slots = battleGui.GetComponentsInChildren<SpellSlots>(true).FirstOrDefault();
			if (slots == null)
				return null;
			var available = (List<GameObject>)Fields.Get(slots, "availableSlots");
			return available.Count > 0 ? available[0] : null;
		}

		#endregion

		#region the army fight tutorial's view

		static void ArmyTutorialView(GameGUIController hub)
		{
			GameObject battleGui = hub.BattleGUI != null ? hub.BattleGUI.gameObject : null;
			GameObject go = Build.Go("Tutorial2", hub.gameObject, new Vector3(0f, 0f, -1f));
			Build.Add<Tutorial2Model>(go);

			// The arrow template the view clones: a sprite bobbing by its TweenPosition.
			GameObject arrow = Build.Go("Arrow", go);
			GameObject arrowSprite = Build.Sprite(arrow, "Sprite", "Tutorial_Arrow", Vector2.zero).gameObject;
			Build.Add<TweenPosition>(arrowSprite, ("from", Vector3.zero), ("to", new Vector3(0f, 0.05f, 0f)),
				("style", UITweener.Style.PingPong), ("duration", 0.5f));
			arrow.SetActive(false);

			GameObject skip = FindButton(battleGui, "skip");
			UIButtonMessage skipMessage = skip != null ? skip.GetComponent<UIButtonMessage>() : Build.Add<UIButtonMessage>(Build.Go("Skip", go));
			// The view's object is the arrows' parent: as under NGUI's UIRoot, a local unit there is a
			// pixel of the view's vertical target resolution (here the screen's height is 2 units).
			GameObject arrows = Build.Go("Arrows", go);
			Tutorial2View view = Build.Add<Tutorial2View>(arrows,
				("arrow", arrow),
				("moveActionLabel", Prompt(go, "MoveActionLabel", "Tutorial2_Move", new Vector2(0f, 0.7f), "Tutorial_Panel")),
				("shotActionLabel", Prompt(go, "ShotActionLabel", "Tutorial2_Shot", new Vector2(0f, 0.7f), "Tutorial_Panel")),
				("attackActionLabel", Prompt(go, "AttackActionLabel", "Tutorial2_Attack", new Vector2(0f, 0.7f), "Tutorial_Panel")),
				("chooseAttackArrowActionLabel", Prompt(go, "ChooseAttackArrowActionLabel", "Tutorial2_ChooseArrow", new Vector2(0f, 0.7f), "Tutorial_Panel")),
				("skipButtonMessage", skipMessage));
			arrows.transform.localScale = Vector3.one * (2f / (float)Fields.Get(view, "verticalTargetResolution"));
			Tutorial2Controller controller = Build.Add<Tutorial2Controller>(go);
			go.SetActive(false);
			Fields.Set(hub, "tutorial2", controller);
		}

		#endregion

		#region the prologue's tutorials

		/// <summary>
		/// The army fight tutorial's enemies: GameData.ArmyTutorialFight with skeleton bands of the
		/// Undead type (its EnemyUndead is an EnemyMage in src/, so no such band ever stands on the board).
		/// </summary>
		static readonly GameData.FightSide ArmyTutorialFight = new GameData.FightSide
		{
			Mage = GameData.ArmyTutorialFight.Mage,
			MageLevel = GameData.ArmyTutorialFight.MageLevel,
			Units = { (BoardEntityType.Undead, 2), (BoardEntityType.Undead, 2) },
			Mode = GameData.ArmyTutorialFight.Mode,
		};

		static void PrologueTutorials(CampaignLevelScene.Level level, GameGUIController hub)
		{
			GameObject battleGui = hub.BattleGUI != null ? hub.BattleGUI.gameObject : null;
			GameObject tutorials = Build.Go("Tutorials", level.World);
			// It drives the battle GUI whenever it runs: it lives in the arena, which is on only in a fight.
			BattleSetup.Arena arena = CampaignLevelScene.LastArena;
			if (battleGui != null && arena != null)
			{
				Build.Add<ArmyFightTutorial>(Build.Go("ArmyFightTutorial", arena.Battle));
				EndsWhenWon(BattleSetup.FightNpc(level.Triggers, "TutorialFightNPC", GameData.ArmyTutorialFightCentre, GameData.FightTriggerRadius, ArmyTutorialFight, arena));
			}

			// Each pulses its button until the button is pressed once: the button's second message ends it.
			GameObject cardButton = BattleViewObject(battleGui, "cardsBookmark");
			GameObject cardTutorial = Build.Go("CardTutorial", tutorials);
			if (cardButton != null)
				Build.Add<UIButtonMessage>(cardButton, ("target", cardTutorial), ("functionName", "EndCardTutorial"));
			Build.Add<CardTutorial>(cardTutorial,
				("cardButton", cardButton),
				("cardButtonTweenColor", Tween<TweenColor>(cardButton)),
				("cardButtonTweenScale", Tween<TweenScale>(cardButton)));

			GameObject specialButton = BattleViewObject(battleGui, "useSpecialObject");
			GameObject specialTutorial = Build.Go("SpecialUnitAbilityTutorial", tutorials);
			if (specialButton != null)
				Build.Add<UIButtonMessage>(specialButton, ("target", specialTutorial), ("functionName", "EndSpecialUnitAbilityTutorial"));
			Build.Add<SpecialUnitAbilityTutorial>(specialTutorial,
				("specialUnitButton", specialButton),
				("specialUnitButtonTweenColor", Tween<TweenColor>(specialButton)),
				("specialUnitButtonTweenScale", Tween<TweenScale>(specialButton)));

			WalkTutorial(level, tutorials);
		}

		/// <summary>
		/// The walk tutorial: its target (a collider on layer 15 the tap must hit), its arrow, and the
		/// collider it enables at its end: the trigger of the prologue's next step, off until then, a
		/// fight round the target that starts at once (the mage tutorial's fight).
		/// </summary>
		static void WalkTutorial(CampaignLevelScene.Level level, GameObject parent)
		{
			Vector3 at = level.StartPoint.transform.position + WalkTargetOffset;
			GameObject target = Build.Go("WalkTarget", level.World);
			target.transform.position = at;
			target.layer = WalkTargetLayer;
			BoxCollider box = Build.Add<BoxCollider>(target);
			box.size = new Vector3(1.5f, 0.5f, 1.5f);
			box.isTrigger = true;
			GameObject arrow = Build.Go("WalkArrow", level.World);
			arrow.transform.position = at + Vector3.up * 2f;
			Build.Go("Mesh", arrow);
			FightNPC next = BattleSetup.FightNpc(level.Triggers, "WalkTutorialFightNPC", at, GameData.FightTriggerRadius, GameData.WalkTutorialFight, CampaignLevelScene.LastArena);
			Fields.Set(next.GetComponent<FightTrigger>(), "startImmediate", true);
			var reward = ScriptableObject.CreateInstance<UnitsFightOutcome>();
			reward.EntityType = GameData.WalkTutorialReward.type.ToString();
			reward.StackAmount = GameData.WalkTutorialReward.stack;
			EndsWhenWon(next, reward);
			SphereCollider sphere = next.GetComponent<SphereCollider>();
			sphere.enabled = false;
			Build.Add<WalkToPointTutorial>(Build.Go("WalkToPointTutorial", parent),
				("collisionTarget", target), ("arrow", arrow), ("colliderToEnableAtEnd", sphere));
		}

		/// <summary>The fight's outcomes once won: its NPC is gone, so its trigger offers it no more, and the others given.</summary>
		static void EndsWhenWon(FightNPC npc, params FightOutcomeBase[] others)
		{
			var gone = ScriptableObject.CreateInstance<ActivateFightOutcome>();
			gone.ObjectsToDeactivate = new List<GameObject> { npc.gameObject };
			Build.Add<FightOutcomesHolder>(npc.gameObject, ("fightOutcomes", new List<FightOutcomeBase> { gone }.Concat(others).ToList()));
		}

		static GameObject BattleViewObject(GameObject battleGui, string field)
		{
			if (battleGui == null)
				return null;
			BattleGUIView view = battleGui.GetComponentInChildren<BattleGUIView>(true);
			return view != null ? Fields.Get(view, field) as GameObject : null;
		}

		static T Tween<T>(GameObject button) where T : UITweener
		{
			if (button == null)
				return null;
			T tween = button.GetComponent<T>();
			if (tween == null)
			{
				tween = Build.Add<T>(button);
				tween.enabled = false;
			}
			return tween;
		}

		#endregion
	}
}
