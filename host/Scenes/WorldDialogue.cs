// The campaign level's dialogue (CampaignLevelScene.AddDialogue): the dialogue GUI on the GUI hub
// (DialogueController + DialogueModel + DialogueView with their widgets and buttons), the dialogue
// space in the world (the dialogue camera, the background CameraDimming shoots, the characters'
// spots and model templates), and the villager: a DialogueTrigger with the dialogue of
// GameData.DialogueLines. When the battle area has put a FightNPC in the level, the villager carries
// a FightNPC with the same fight, so the dialogue's FightOutcome opens the battle popup at its end.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class CampaignLevelScene
	{
		static partial void AddDialogue(Level level)
		{
			WorldDialogue.Add(level);
		}
	}

	public static class WorldDialogue
	{
		// DialogueController's private handlers, named by the buttons' UIButtonMessage.functionName.
		public const string NextMethod = "next";
		public static readonly string[] ChoiceMethods = { "firstChoice", "secondChoice", "thirdChoice" };

		/// <summary>The trigger object's name (the one `tapat` aims at).</summary>
		public const string TriggerName = "Villager";

		/// <summary>The dialogue space: far above the map, out of the world camera's sight.</summary>
		static readonly Vector3 SpacePosition = new Vector3(-20f, 50f, 0f);

		public static void Add(CampaignLevelScene.Level level)
		{
			if (level.Hub == null)
			{
				Debug.LogWarning("Host: no GUI hub; the dialogue is not built");
				return;
			}
			GameObject space = Space(level);
			DialogueController controller = Gui(level.Hub.gameObject, space);
			Fields.Set(level.Hub, "dialoguesGUI", controller);
			Villager(level, space);
		}

		#region The dialogue space

		/// <summary>
		/// "DialogueSpace" (with CameraDimming, which needs a parent): "DialogueNode" (inactive until a
		/// dialogue shows: the two character spots), "DialogueBackgroundCamera" (inactive, with the
		/// background plane the screenshot goes on), the dialogue camera CameraManager copies (the
		/// world area's "DialogueCamera" when it built one, else one here) and the model templates.
		/// </summary>
		static GameObject Space(CampaignLevelScene.Level level)
		{
			GameObject space = Host.Build.Go("DialogueSpace", level.World);
			space.transform.position = SpacePosition;

			GameObject node = Host.Build.Go("DialogueNode", space);
			Host.Build.Go("LeftCharacterSpot", node, new Vector3(-1.5f, 0f, 4f));
			Host.Build.Go("RightCharacterSpot", node, new Vector3(1.5f, 0f, 4f));
			node.SetActive(false);

			GameObject bgCamGo = Host.Build.Go("DialogueBackgroundCamera", space, new Vector3(0f, 0f, -20f));
			Camera bgCamera = Host.Build.Add<Camera>(bgCamGo);
			bgCamera.orthographic = true;
			bgCamera.depth = -1f;
			GameObject plane = Host.Build.Go("BackgroundPlane", bgCamGo, new Vector3(0f, 0f, 5f));
			MeshRenderer planeRenderer = Host.Build.Add<MeshRenderer>(plane);
			bgCamGo.SetActive(false);
			Host.Build.Add<CameraDimming>(space, ("backgroundPlane", planeRenderer), ("backgroundCamera", bgCamera));

			GameObject models = Host.Build.Go("DialogueModels", space);
			foreach (string speaker in GameData.DialogueSpeakers)
			{
				// A model: its mesh (the renderer the view lights) and the Animator the talk animation drives.
				GameObject model = Host.Build.Go(speaker, models);
				GameObject mesh = Host.Build.Go("Mesh", model);
				Host.Build.Add<Animator>(mesh);
				Host.Build.Add<SkinnedMeshRenderer>(mesh);
			}
			models.SetActive(false);
			return space;
		}

		/// <summary>The world area's dialogue camera if it built one, else a disabled one in the dialogue space.</summary>
		static Camera DialogueCamera(GameObject space)
		{
			foreach (GameObject go in Engine.AllGameObjects)
			{
				if (go.name == "DialogueCamera" && go.GetComponent<Camera>() != null)
					return go.GetComponent<Camera>();
			}
			GameObject camGo = Host.Build.Go("DialogueCamera", space, new Vector3(0f, 1.5f, 0f));
			Camera camera = Host.Build.Add<Camera>(camGo);
			camera.fieldOfView = 40f;
			camera.enabled = false;
			return camera;
		}

		#endregion

		#region The dialogue GUI

		/// <summary>
		/// "DialoguesGUI" (inactive; DialogueController.processDialogue shows it): the two name frames,
		/// the three text boxes, the three choice buttons and the next button. Each label's parent is
		/// what the view switches on and off.
		/// </summary>
		static DialogueController Gui(GameObject hubGo, GameObject space)
		{
			GameObject go = Host.Build.Go("DialoguesGUI", hubGo);
			Host.Build.Add<DialogueModel>(go);

			UILabel left = Frame(go, "LeftName", new Vector2(-1f, 0.15f), "Dialogue_NameFrame");
			UILabel right = Frame(go, "RightName", new Vector2(1f, 0.15f), "Dialogue_NameFrame");
			UILabel small = Frame(go, "TextSmall", new Vector2(0f, -0.45f), "Dialogue_BoxSmall");
			UILabel medium = Frame(go, "TextMedium", new Vector2(0f, -0.5f), "Dialogue_BoxMedium");
			UILabel large = Frame(go, "TextLarge", new Vector2(0f, -0.55f), "Dialogue_BoxLarge");

			var choices = new UILabel[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject button = Host.Build.Button(go, "Choice" + (i + 1), new Vector2(0f, 0.6f - 0.2f * i), go, ChoiceMethods[i], null, "Dialogue_Choice");
				choices[i] = Host.Build.Label(button, "Label", "", Vector2.zero);
			}
			Host.Build.Button(go, "Next", new Vector2(1.25f, -0.85f), go, NextMethod, "Dialogue_Next");

			GameObject node = space.transform.Find("DialogueNode").gameObject;
			Host.Build.Add<DialogueView>(go,
				("leftCharacterLabel", left),
				("rightCharacterLabel", right),
				("dialogueTextSmall", small),
				("dialogueTextMedium", medium),
				("dialogueTextLarge", large),
				("dialogueChoiceFirst", choices[0]),
				("dialogueChoiceSecond", choices[1]),
				("dialogueChoiceThird", choices[2]),
				("leftCharacterSpot", node.transform.Find("LeftCharacterSpot")),
				("rightCharacterSpot", node.transform.Find("RightCharacterSpot")));

			DialogueController controller = Host.Build.Add<DialogueController>(go,
				("dialogueSpace", space),
				("dialogueCamera", DialogueCamera(space)),
				("dialogueBackgroundCamera", space.transform.Find("DialogueBackgroundCamera").GetComponent<Camera>()));
			go.SetActive(false);
			return controller;
		}

		/// <summary>A frame (sprite) with a label: the view shows and scales the frame.</summary>
		static UILabel Frame(GameObject parent, string name, Vector2 at, string sprite)
		{
			GameObject frame = Host.Build.Go(name, parent, new Vector3(at.x, at.y, 0f));
			Host.Build.Sprite(frame, "Background", sprite, Vector2.zero);
			return Host.Build.Label(frame, "Label", "", Vector2.zero);
		}

		#endregion

		#region The villager

		/// <summary>
		/// "Villager" under level.Triggers: a trigger sphere (layer 2) with the DialogueTrigger, the
		/// dialogue on its child "Dialogue" (FightOutcome looks for the FightNPC on the dialogue's
		/// parent), and the bridge the reward puts up.
		/// </summary>
		static void Villager(CampaignLevelScene.Level level, GameObject space)
		{
			GameObject go = Host.Build.Go(TriggerName, level.Triggers, GameData.DialogueTriggerPosition);
			go.layer = WorldMap.IgnoreRaycastLayer;
			SphereCollider sphere = Host.Build.Add<SphereCollider>(go);
			sphere.radius = GameData.DialogueTriggerRadius;
			sphere.isTrigger = true;

			GameObject bridge = Host.Build.Go(GameData.DialogueActivatedObject, level.World, GameData.DialogueTriggerPosition + new Vector3(-3f, 0f, 0f));
			Host.Build.Add<MeshRenderer>(bridge);
			bridge.SetActive(false);

			bool fight = VillagerFight(go);
			GameObject dialogueGo = Host.Build.Go("Dialogue", go);
			Dialogue dialogue = Host.Build.Add<Dialogue>(dialogueGo, ("dialogueFileName", GameData.DialogueFile));
			Characters(dialogue, space);
			dialogue.DialogueElements = Elements(bridge, fight);
			Host.Build.Add<DialogueTrigger>(go, ("mainDialogue", dialogue));
		}

		/// <summary>
		/// When the battle area put a FightNPC in the level, the villager carries one with the same
		/// arena and fight (DialogueTrigger hands it the dialogue; FightOutcome waits for its end).
		/// </summary>
		static bool VillagerFight(GameObject go)
		{
			FightNPC fightNpc = Engine.AllGameObjects.Where(o => o.name == "FightNPC").Select(o => o.GetComponent<FightNPC>()).FirstOrDefault(n => n != null);
			if (fightNpc == null)
			{
				Debug.LogWarning("Host: no FightNPC in the level; the villager's dialogue has no fight outcome");
				return false;
			}
			Host.Build.Add<FightNPC>(go,
				("battleArena", Fields.Get(fightNpc, "battleArena")),
				("fightProperties", fightNpc.FightProperties),
				("maxMapElementsToGenerate", fightNpc.MaxMapElementsToGenerate));
			return true;
		}

		static void Characters(Dialogue dialogue, GameObject space)
		{
			Transform models = space.transform.Find("DialogueModels");
			var characters = new List<DialogueCharacterData>();
			foreach (string speaker in GameData.DialogueSpeakers)
			{
				characters.Add(Fields.New<DialogueCharacterData>(
					("characterObjectName", speaker),
					("characterModelPrefab", models.Find(speaker).gameObject)));
			}
			DialogueCharacters data = dialogue.Characters;
			Fields.Set(data, "characters", characters);
			data.RightCharacterIndex = GameData.DialogueRightSpeaker;
		}

		static List<DialogueElement> Elements(GameObject bridge, bool fight)
		{
			var elements = new List<DialogueElement>();
			foreach (GameData.DialogueLine line in GameData.DialogueLines)
			{
				var e = new DialogueElement
				{
					DialogueName = line.Name,
					ElementType = line.Type,
					OwnerCharacter = line.Speaker,
					NextElement = line.Next,
					FileNameSet = true,
				};
				e.SetIndex(line.Index);
				foreach (int next in line.Choices)
				{
					e.AddChoice();
					e.Choices[e.Choices.Count - 1].NextElement = next;
				}
				if (line.Type == DialogueElementType.CONDITION)
				{
					e.Conditions.NextElementIfTrue = line.IfTrue;
					e.Conditions.NextElementIfFalse = line.IfFalse;
					Conditions(line.Name, e.Conditions);
				}
				if (line.Type == DialogueElementType.OUTCOME)
					e.Outcomes.Elements = Outcomes(bridge, fight);
				elements.Add(e);
			}
			return elements;
		}

		/// <summary>"Known": the hero holds the reward card (AT_LEAST_ONE); "Help": gold, level and army (ALL_VALID).</summary>
		static void Conditions(string name, DialogueConditions conditions)
		{
			if (name == "Known")
			{
				conditions.CheckType = DialogueConditionsOperator.AT_LEAST_ONE;
				var card = ScriptableObject.CreateInstance<PlayerCardCondition>();
				card.CardType = GameData.DialogueRewardCard;
				conditions.Elements = new List<DialogueCondition> { card };
				return;
			}
			conditions.CheckType = DialogueConditionsOperator.ALL_VALID;
			var gold = ScriptableObject.CreateInstance<PlayerGoldCondition>();
			gold.MinGold = GameData.DialogueGoldNeeded;
			var level = ScriptableObject.CreateInstance<PlayerLevelCondition>();
			level.MinLevel = GameData.DialogueLevelNeeded;
			var army = ScriptableObject.CreateInstance<PlayerArmyCondition>();
			army.UnitType = GameData.DialogueArmyUnit;
			army.MinUnits = GameData.DialogueArmyNeeded;
			conditions.Elements = new List<DialogueCondition> { gold, level, army };
		}

		/// <summary>The reward: the card (with its popup), Cedric joins, the bridge goes up, and the fight when there is one.</summary>
		static List<DialogueOutcome> Outcomes(GameObject bridge, bool fight)
		{
			var card = ScriptableObject.CreateInstance<CardOutcome>();
			card.CardName = GameData.DialogueRewardCard;
			card.AddCard = true;
			var cedric = ScriptableObject.CreateInstance<CharacterFollowingPlayerOutcome>();
			var activate = ScriptableObject.CreateInstance<ActivateGameObjectOutcome>();
			activate.WorldObject = bridge;
			activate.Activate = true;
			var outcomes = new List<DialogueOutcome> { card, cedric, activate };
			if (fight)
				outcomes.Add(ScriptableObject.CreateInstance<FightOutcome>());
			return outcomes;
		}

		#endregion
	}
}
