// The end of a campaign fight (CampaignLevelScene.AddBattleEnd): the level's fight NPC gets its
// FightOutcomesHolder with one outcome of each kind the level uses: units and a card for the army
// (after the return to the map, with their popups), the villager's thanks (a dialogue), the treasure
// it shows and the banner it removes, and the way to the next level (a popup whose closing loads it).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class CampaignLevelScene
	{
		static partial void AddBattleEnd(Level level)
		{
			BattleEnd.AddOutcomes(level);
		}
	}

	public static class BattleEnd
	{
		public static void AddOutcomes(CampaignLevelScene.Level level)
		{
			FightNPC npc = level.Triggers.GetComponentsInChildren<FightNPC>(true).FirstOrDefault(n => n.gameObject.name == "FightNPC");
			if (npc == null)
			{
				Debug.LogWarning("Host: no FightNPC in the level; its fight has no outcomes");
				return;
			}
			PlayerCharacterType hero = GameData.LevelStarts.Where(s => s.Number == (int)level.Scene - 1).Select(s => s.Hero).DefaultIfEmpty(PlayerCharacterType.Paladin).First();

			GameObject treasure = Host.Build.Go(GameData.FightRewardObject, level.World, GameData.FightRewardAt);
			treasure.SetActive(false);
			GameObject banner = Host.Build.Go(GameData.FightRemovedObject, level.World, GameData.FightRewardAt + new Vector3(2f, 0f, 0f));

			var units = ScriptableObject.CreateInstance<UnitsFightOutcome>();
			units.EntityType = GameData.FirstUnitOf(hero).ToString();
			units.StackAmount = GameData.FightRewardStack;
			var card = ScriptableObject.CreateInstance<CardsFightOutcome>();
			card.CardName = GameData.FightRewardCard;
			var activate = ScriptableObject.CreateInstance<ActivateFightOutcome>();
			activate.ObjectsToActivate = new List<GameObject> { treasure };
			activate.ObjectsToDeactivate = new List<GameObject> { banner };
			var next = ScriptableObject.CreateInstance<NextLevelFightOutcome>();
			next.NextLevelToLoad = GameData.NextLevel(level.Scene, false);

			var outcomes = new List<FightOutcomeBase> { units, card, activate, next };
			Dialogue thanks = ThanksDialogue(npc.gameObject);
			if (thanks != null)
			{
				var dialogue = ScriptableObject.CreateInstance<DialogueFightOutcome>();
				dialogue.UsedDialogue = thanks;
				outcomes.Insert(2, dialogue);
			}
			Host.Build.Add<FightOutcomesHolder>(npc.gameObject, ("fightOutcomes", outcomes));
		}

		/// <summary>
		/// The villager's one line after the win, spoken with the dialogue area's models (null, with a
		/// warning, when the level has no dialogue space).
		/// </summary>
		static Dialogue ThanksDialogue(GameObject parent)
		{
			GameObject models = Engine.AllGameObjects.FirstOrDefault(o => o.name == "DialogueModels");
			if (models == null)
			{
				Debug.LogWarning("Host: no dialogue space in the level; the fight has no dialogue outcome");
				return null;
			}
			GameObject go = Host.Build.Go("ThanksDialogue", parent);
			Dialogue dialogue = Host.Build.Add<Dialogue>(go, ("dialogueFileName", GameData.FightWonDialogueFile));
			var characters = new List<DialogueCharacterData>();
			foreach (string speaker in GameData.DialogueSpeakers)
			{
				characters.Add(Fields.New<DialogueCharacterData>(
					("characterObjectName", speaker),
					("characterModelPrefab", models.transform.Find(speaker).gameObject)));
			}
			Fields.Set(dialogue.Characters, "characters", characters);
			dialogue.Characters.RightCharacterIndex = GameData.DialogueRightSpeaker;
			var line = new DialogueElement
			{
				DialogueName = GameData.FightWonDialogueLine,
				ElementType = DialogueElementType.CONTINUE,
				OwnerCharacter = 0,
				NextElement = 1,
				FileNameSet = true,
			};
			line.SetIndex(0);
			var end = new DialogueElement { ElementType = DialogueElementType.END, FileNameSet = true };
			end.SetIndex(1);
			dialogue.DialogueElements = new List<DialogueElement> { line, end };
			return dialogue;
		}
	}
}
