// The campaign level's dialogue: a villager on the -x side of the map who asks the hero for help.
// One small graph that reaches every element kind (CONTINUE, CHOICE, CONDITION, OUTCOME, END); its
// texts are LanguageManager keys "<DialogueFile>_<element>[_<choice>]" in the language files.
using UnityEngine;

namespace Host
{
	public static partial class GameData
	{
		/// <summary>One DialogueElement as the dialogue editor held it.</summary>
		public sealed class DialogueLine
		{
			public int Index;
			public DialogueElementType Type;
			public string Name = "";        // the text key's <element> part
			public int Speaker;             // index into DialogueSpeakers
			public int Next;                // CONTINUE and OUTCOME
			public int[] Choices = new int[0];   // CHOICE: the element each choice leads to
			public int IfTrue, IfFalse;     // CONDITION
		}

		/// <summary>Dialogue.dialogueFileName: the first part of every text key.</summary>
		public const string DialogueFile = "Villager";

		/// <summary>Where the villager stands (the DialogueTrigger) and the trigger's radius.</summary>
		public static readonly Vector3 DialogueTriggerPosition = new Vector3(-7f, 0f, -2f);
		public const float DialogueTriggerRadius = 1f;

		/// <summary>
		/// DialogueCharacters: the speakers' names (LanguageManager keys). The villager stands left, the
		/// hero right (rightCharacterIfNotMage, since neither name holds "PlayerMage").
		/// </summary>
		public static readonly string[] DialogueSpeakers = { "Villager", "PlayerPaladin" };
		public const int DialogueRightSpeaker = 1;

		/// <summary>The CONDITION "Help": ALL_VALID over gold, level and army.</summary>
		public const int DialogueGoldNeeded = 100;
		public const int DialogueLevelNeeded = 0;
		public const BoardEntityType DialogueArmyUnit = BoardEntityType.Crossbowman;
		public const int DialogueArmyNeeded = 1;

		/// <summary>The card the reward gives, and the CONDITION "Known" (AT_LEAST_ONE: the hero holds it).</summary>
		public const string DialogueRewardCard = "Strength";

		/// <summary>The object the reward activates (an inactive bridge by the villager).</summary>
		public const string DialogueActivatedObject = "VillagerBridge";

		/// <summary>
		/// 0 greeting → 1 the request (help / leave) → 2 does the hero hold the card already? → 3 has the
		/// hero gold, level and army enough? → 4 thanks → 5 reward (card, Cedric joins, the bridge, and
		/// the fight when a FightNPC is in the level) → 6 end; 7 not enough gold; 8 leaving; 9 known.
		/// </summary>
		public static readonly DialogueLine[] DialogueLines =
		{
			new DialogueLine { Index = 0, Type = DialogueElementType.CONTINUE, Name = "Greeting", Speaker = 0, Next = 1 },
			new DialogueLine { Index = 1, Type = DialogueElementType.CHOICE, Name = "Request", Speaker = 0, Choices = new[] { 2, 8 } },
			new DialogueLine { Index = 2, Type = DialogueElementType.CONDITION, Name = "Known", IfTrue = 9, IfFalse = 3 },
			new DialogueLine { Index = 3, Type = DialogueElementType.CONDITION, Name = "Help", IfTrue = 4, IfFalse = 7 },
			new DialogueLine { Index = 4, Type = DialogueElementType.CONTINUE, Name = "Thanks", Speaker = 0, Next = 5 },
			new DialogueLine { Index = 5, Type = DialogueElementType.OUTCOME, Name = "Reward", Next = 6 },
			new DialogueLine { Index = 6, Type = DialogueElementType.END, Name = "End" },
			new DialogueLine { Index = 7, Type = DialogueElementType.CONTINUE, Name = "Poor", Speaker = 0, Next = 6 },
			new DialogueLine { Index = 8, Type = DialogueElementType.CONTINUE, Name = "Leave", Speaker = 1, Next = 6 },
			new DialogueLine { Index = 9, Type = DialogueElementType.CONTINUE, Name = "Again", Speaker = 0, Next = 6 },
		};
	}
}
