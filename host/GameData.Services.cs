// The services' inspector data: MasterAudio sound groups and playlists (SoundsSettings), the audio
// channels, the achievement debug keys and the character card's layout.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Weldedex.Achievements;

namespace Host
{
	public static partial class GameData
	{
		#region Sounds (SoundsSettings)

		/// <summary>SoundsSettings' sound-group names, by inspector field.</summary>
		public static readonly (string field, string group)[] SoundGroups =
		{
			("buyFailSound", "BuyFail"),
			("buySuccessSound", "BuySuccess"),
			("castFailed", "CastFailed"),
			("castSuccessful", "CastSuccessful"),
			("changeQTEState", "QTEStateChange"),
			("chestOpenSound", "ChestOpen"),
			("criticalAttackSound", "CriticalAttack"),
			("weakAttackSound", "WeakAttack"),
			("missAttackSound", "MissAttack"),
			("izabelaGhostVoice", "IzabelaGhostVoice"),
			("paperSlideOpen", "PaperSlideOpen"),
			("paperSlideClose", "PaperSlideClose"),
			("removingShieldSound", "RemovingShield"),
			("spellSwipe", "SpellSwipe"),
			("tapPlayerPath", "TapPlayerPath"),
			("userQTEAction", "QTEUserAction"),
		};

		public const float RemovingShieldSoundDelay = 0.5f;

		/// <summary>The main menu's playlist.</summary>
		public const string MenuPlaylist = "MenuMusic";
		/// <summary>The playlists of a level without its own entry.</summary>
		public const string DefaultLevelPlaylist = "WorldMusic";
		public const string DefaultBattlePlaylist = "BattleMusic";

		/// <summary>Each campaign level's playlists: "&lt;scene&gt;_Music" on the map, "&lt;scene&gt;_Battle" in its fights.</summary>
		public static readonly AllScenes[] LevelsWithPlaylists =
		{
			AllScenes.Level_04_Prologue,
			AllScenes.Level_05_Act1_chapter_1, AllScenes.Level_06_Act1_chapter_2, AllScenes.Level_07_Act1_chapter_3,
			AllScenes.Level_08_Act2_chapter_1, AllScenes.Level_09_Act2_chapter_2, AllScenes.Level_10_Act2_chapter_3,
			AllScenes.Level_11_Act3_chapter_1, AllScenes.Level_12_Act3_chapter_2, AllScenes.Level_12_Act3_chapter_3,
		};

		/// <summary>AudioSourceVolumeController.volumeBaseValue of a level's ambient sound.</summary>
		public const float AmbientBaseVolume = 0.5f;

		#endregion

		/// <summary>LocalizationDependentScale of the main menu's hot-seat caption, per language.</summary>
		public const int HotSeatLabelScaleEnglish = 40;
		public const int HotSeatLabelScalePolish = 30;

		#region Achievement debug tools

		/// <summary>DebugAchievementKeyBinding's bindings: type, achievement, key, value.</summary>
		public static readonly (DebugAchievementKeyBinding.AchievementType type, AchievementKeys achievement, KeyCode key, int value)[] DebugAchievementKeys =
		{
			(DebugAchievementKeyBinding.AchievementType.Set, AchievementKeys.Finnish_Act_One, KeyCode.F3, 1),
			(DebugAchievementKeyBinding.AchievementType.Add, AchievementKeys.Kill_At_Least_1000_Enemy_Units, KeyCode.F4, 100),
			(DebugAchievementKeyBinding.AchievementType.SetLarger, AchievementKeys.Deal_Damage_More_Than_300, KeyCode.F5, 150),
		};

		/// <summary>The Logger's kept lines (Logger.maxMessages).</summary>
		public const int LoggerMaxMessages = 10;

		/// <summary>The debug screen button: adds this to the kill achievement on click.</summary>
		public const AchievementKeys DebugButtonAchievement = AchievementKeys.Kill_At_Least_2500_Enemy_Units;
		public const int DebugButtonValue = 500;

		#endregion

		#region Character card

		/// <summary>HeroCardView.heroNames: the text keys of the heroes' names (Paladin, Mage, Elf).</summary>
		public static readonly string[] HeroNameKeys = { "Cedric", "Dessan", "Istis" };

		/// <summary>Slots a page of the spells tab shows.</summary>
		public const int CharacterCardSpellSlots = 4;
		/// <summary>Slots of the spells tab's cards node.</summary>
		public const int CharacterCardCardSlots = 6;

		/// <summary>The spells the card has a graphic for ("&lt;name&gt;Spell"): the game's spells.</summary>
		public static IEnumerable<(string name, string icon)> CharacterCardSpells()
		{
			return Spells.Select(s => (s.Name, s.Icon));
		}

		/// <summary>The cards the card has a graphic for ("&lt;name&gt;Card"): the game's cards.</summary>
		public static IEnumerable<(string name, string icon)> CharacterCardCards()
		{
			return Cards.Select(c => (c.Name, c.Icon));
		}

		#endregion
	}
}
