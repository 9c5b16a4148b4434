// The services a scene holds besides its own content: the audio (SoundController's channels;
// MasterAudio with its playlist controller and the music picker; all kept across loads), the
// achievement debug tools (a permanent debug node with the Logger, its view and the debug keys and
// button), a level's ambient sound, and the character card with its five tabs.
using System.Collections.Generic;
using UnityEngine;
using Weldedex.Achievements;
using Weldedex.DebugTools;

namespace Host
{
	public static partial class CampaignLevelScene
	{
		/// <summary>
		/// A campaign level's services. Music and debug tools are skipped when a kept object of
		/// that name already lives. The ambient sound goes under the level's world and the
		/// character card under its GUI. EnsureSound is not called: per its summary, a
		/// SoundController made after the first scene finds no channels.
		/// </summary>
		static partial void AddServices(Level level)
		{
			Services.EnsureMusic();
			Services.EnsureDebugTools();
			// Parented to level.World, so the ambient sound belongs to this level and is not kept
			// across loads, unlike the music.
			Services.Ambient(level.World);
			// Needs only level.Hub or level.Gui. With no hub the card still builds, under the GUI
			// root, but stays unregistered.
			Services.CharacterCard(level);
		}
	}

	/// <summary>
	/// The Ensure methods check Live first, so any scene may call them. The first scene builds each
	/// kept object, and later scenes find it by its root name and build nothing.
	/// </summary>
	public static class Services
	{
		// The handlers the character card's buttons name (UIButtonMessage.functionName).
		public const string HeroTabMethod = "heroCard";
		public const string ArmyTabMethod = "armyCard";
		public const string SpellsTabMethod = "spellsCard";
		public const string CardsTabMethod = "cardsCard";
		public const string QuestsTabMethod = "questsCard";
		/// <summary>
		/// All six go to the card object through UIButtonMessage, which names the handler by
		/// string, so each value must stay equal to a handler's method name.
		/// </summary>
		public const string CloseMethod = "close";

		#region Audio

		/// <summary>
		/// The "SoundController" object, kept across loads: SoundController with its default channel
		/// (the template of the others) and its clip database. It belongs in the first scene: made in
		/// a later one, its OnLevelWasLoaded (sent before its Start) finds no channels yet.
		/// </summary>
		public static void EnsureSound()
		{
			// Example: the expansion gate builds this object. The preloader that follows calls
			// EnsureSound again, finds the kept root and returns, leaving a single
			// SoundController. A root of this name made earlier in the same build also counts.
			if (Live("SoundController") != null)
				return;
			GameObject sound = Host.Build.Go("SoundController");
			Host.Build.Add<PreserveObject>(sound);
			GameObject channel = Host.Build.Go("DefaultSoundChannel", sound);
			AudioSource source = Host.Build.Add<AudioSource>(channel);
			SimpleSoundDataBase dataBase = Host.Build.Add<SimpleSoundDataBase>(sound);
			// Added after the channel's AudioSource and the database exist, so both references it
			// is given are already set.
			Host.Build.Add<SoundController>(sound, ("_dataBase", dataBase), ("_audioSource", source));
		}

		/// <summary>
		/// The "MasterAudio" object, kept across loads: MasterAudio with its PlaylistController child,
		/// and PlayGameMusic, which picks SoundsSettings' playlist for GameMaster's state (so it needs
		/// a scene with GameMaster: the main menu or a level).
		/// </summary>
		public static void EnsureMusic()
		{
			if (Live("MasterAudio") != null)
				return;
			GameObject root = Host.Build.Go("MasterAudio");
			Host.Build.Add<PreserveObject>(root);
			GameObject playlist = Host.Build.Go("PlaylistController", root);
			Host.Build.Add<PlaylistController>(playlist);
			// The live PlaylistController child is what MasterAudio receives as its playlist
			// prefab. Being a child, it is kept with the root.
			Host.Build.Add<MasterAudio>(root, ("playlistControllerPrefab", playlist));
			// PlayGameMusic reads GameMaster's state, so a scene must call EnsureGameMaster before
			// this, as the main menu's Build does.
			Host.Build.Add<PlayGameMusic>(root);
		}

		/// <summary>A looping ambient sound whose volume follows the sound setting (AudioSourceVolumeController).</summary>
		public static void Ambient(GameObject parent)
		{
			GameObject go = Host.Build.Go("AmbientSound", parent);
			AudioSource source = Host.Build.Add<AudioSource>(go);
			// Set to loop and started at build time, before the volume controller below is
			// attached.
			source.clip = AudioClip.Create("Ambient", 30f);
			source.loop = true;
			source.Play();
			Host.Build.Add<AudioSourceVolumeController>(go,
				("audioSource", source),
				("audioType", AudioSourceVolumeController.AudioType.Sound),
				("volumeBaseValue", GameData.AmbientBaseVolume));
		}

		#endregion

		#region Debug tools

		/// <summary>
		/// The permanent debug node "DebugTools" (made once): the Logger with its view's label, the
		/// achievement debug keys and the achievement debug button.
		/// </summary>
		public static void EnsureDebugTools()
		{
			// Live looks for a root object named "DebugTools". The UIRoot below is given that
			// name, so this check relies on UIRoot's root object carrying it.
			if (Live("DebugTools") != null)
				return;
			// Its own UI root and camera (below the scenes' UI cameras), away from the scenes' roots, so
			// its button is tapped where it shows.
			Camera camera;
			// The scenes' UI roots sit at y 100 (menu, loader and battle scene); this one sits at
			// y -100.
			GameObject panel = Host.Build.UIRoot("DebugTools", out camera, new Vector3(0f, -100f, 0f), 0f);
			// UIRoot returns the panel, so the node's components go on its topmost object, the one
			// Live finds. DebugNode keeps its default setting here, unlike the menu's own node,
			// which sets permamentNode false.
			GameObject root = panel.transform.root.gameObject;
			Host.Build.Add<DebugNode>(root);
			// The Logger's messages are capped at GameData.LoggerMaxMessages. LoggerView shows
			// them on the label at (-1.2, -0.9).
			Host.Build.Add<Weldedex.DebugTools.Logger>(root, ("maxMessages", GameData.LoggerMaxMessages));
			UILabel label = Host.Build.Label(panel, "LoggerLabel", "", new Vector2(-1.2f, -0.9f));
			Host.Build.Add<LoggerView>(label.gameObject, ("textLabel", label));

			var bindings = new List<DebugAchievementKeyBinding.AchievementKeyPair>();
			// One AchievementKeyPair per entry of GameData.DebugAchievementKeys, in table order.
			// An empty table gives a binding component with no keys.
			foreach (var (type, achievement, key, value) in GameData.DebugAchievementKeys)
				bindings.Add(Fields.New<DebugAchievementKeyBinding.AchievementKeyPair>(
					("type", type), ("achievement", achievement), ("key", key), ("notifyValue", value)));
			Host.Build.Add<DebugAchievementKeyBinding>(root, ("bindings", bindings));

			// Placed at (1.3, -0.9), the opposite bottom corner from the logger label.
			GameObject button = Host.Build.Go("DebugAchievementButton", panel, new Vector3(1.3f, -0.9f, 0f));
			Host.Build.Hitbox(button, 0.2f, 0.1f);
			Host.Build.Sprite(button, "Background", "Debug_Button", Vector2.zero);
			// Each press adds GameData.DebugButtonValue to GameData.DebugButtonAchievement's
			// value.
			Host.Build.Add<DebugAchievementScreenButton>(button,
				("actionToTake", DebugAchievementScreenButton.ActionToTake.AddToAchievementValue),
				("achievement", GameData.DebugButtonAchievement),
				("reportValue", GameData.DebugButtonValue));
		}

		#endregion

		#region Character card

		/// <summary>
		/// The character card under the GUI hub, hidden until the HUD's button opens it: the card's
		/// MVC with the tab and close buttons; the hero and army controllers on objects that stay on
		/// while the card is open (the card enables them together), each with its tab's visuals as a
		/// child the card view switches; the spells, cards and quests controllers on their tab
		/// objects (they set themselves up when their tab shows).
		/// </summary>
		public static void CharacterCard(CampaignLevelScene.Level level)
		{
			// Without a hub, the card goes under the GUI root, gets no unlocked popup (so the
			// spells and cards previews get null), and is not registered at the end.
			GameObject hub = level.Hub != null ? level.Hub.gameObject : level.Gui;
			UnlockedPopupController popup = level.Hub != null ? level.Hub.UnlockedPopup : null;

			GameObject card = Host.Build.Go("CharacterCard", hub);
			// Built inactive. The children keep their own active flags, so when the card is
			// switched on, only the hero tab shows; army, spells, cards and quests were each built
			// inactive.
			card.SetActive(false);
			Host.Build.Sprite(card, "Background", "CharacterCard_Background", Vector2.zero);
			// Three parallel arrays read by the same index. The loop runs to tabs.Length, so the
			// other two must be at least as long. For i = 0..4 the x positions are -1, -0.5, 0,
			// 0.5 and 1, with the close button beyond them at 1.3.
			string[] tabs = { HeroTabMethod, ArmyTabMethod, SpellsTabMethod, CardsTabMethod, QuestsTabMethod };
			string[] tabNames = { "HeroTabButton", "ArmyTabButton", "SpellsTabButton", "CardsTabButton", "QuestsTabButton" };
			string[] tabKeys = { "CharacterCard_Hero", "CharacterCard_Army", "CharacterCard_Spells", "CharacterCard_Cards", "CharacterCard_Quests" };
			for (int i = 0; i < tabs.Length; i++)
				Host.Build.Button(card, tabNames[i], new Vector2(-1f + 0.5f * i, 0.85f), card, tabs[i], tabKeys[i]);
			Host.Build.Button(card, "CloseCharacterCard", new Vector2(1.3f, 0.85f), card, CloseMethod, "CharacterCard_Close");

			// Every tab's controller is built before the card's MVC, so the view and controller
			// below receive existing objects. Hero and army also return their tab child, which the
			// view toggles; for the other three tabs the view toggles their whole objects.
			GameObject heroTab;
			HeroCardController hero = HeroCard(card, popup, out heroTab);
			GameObject armyTab;
			ArmyCardController army = ArmyCard(card, out armyTab);
			SpellsCardController spells = SpellsCard(card, popup);
			CardsCardController cards = CardsCard(card);
			QuestsCardController quests = QuestsCard(card);

			// Model, view and controller all sit on the card object, the target of the tab and
			// close buttons.
			Host.Build.Add<CharacterCardModel>(card);
			Host.Build.Add<CharacterCardView>(card,
				("heroTab", heroTab),
				("armyTab", armyTab),
				("spellsTab", spells.gameObject),
				("cardsTab", cards.gameObject),
				("questsTab", quests.gameObject));
			CharacterCardController controller = Host.Build.Add<CharacterCardController>(card,
				("armyCardController", army),
				("heroCardController", hero),
				("questsCardController", quests),
				("cardsCardController", cards),
				("spellsCardController", spells));
			// Only a hub gets the controller in characterCardGUI.
			if (level.Hub != null)
				Fields.Set(level.Hub, "characterCardGUI", controller);
		}

		static HeroCardController HeroCard(GameObject card, UnlockedPopupController popup, out GameObject tab)
		{
			GameObject go = Host.Build.Go("HeroCard", card);
			tab = Host.Build.Go("HeroTab", go);
			var portraits = new List<UISprite>();
			// One portrait per hero name key, all stacked at (-1, 0.5). The view gets this array
			// and the same keys as heroNames.
			for (int i = 0; i < GameData.HeroNameKeys.Length; i++)
				portraits.Add(Host.Build.Sprite(tab, "Portrait" + GameData.HeroNameKeys[i], "Portrait_" + GameData.HeroNameKeys[i], new Vector2(-1f, 0.5f)));
			UILabel name = Host.Build.Label(tab, "HeroName", "", new Vector2(-1f, 0.3f));

			// The hero's signature spell, named after the hero (CharacterDependentText).
			UILabel perk = Host.Build.Label(tab, "HeroSpellName", "", new Vector2(-1f, 0.2f));
			// The label is localized with an empty key. CharacterDependentText gives it the
			// spell-name key base and a perk name per hero.
			Host.Build.Localize(perk, "");
			Host.Build.Add<CharacterDependentText>(perk.gameObject,
				("perkType", CharacterDependentText.CharacterPerkKeyBase.Spell_Name_),
				("CedricPerkName", "Teleport"), ("DessanPerkName", "RiseTheDead"), ("IstisPerkName", "Puppet"));

			Host.Build.LocalizedLabel(tab, "LevelCaption", "CharacterCard_Level", new Vector2(-0.4f, 0.5f));
			UILabel levelLabel = Host.Build.Label(tab, "Level", "", new Vector2(0f, 0.5f));
			Host.Build.LocalizedLabel(tab, "XPCaption", "CharacterCard_XP", new Vector2(-0.4f, 0.4f));
			UILabel xp = Host.Build.Label(tab, "XP", "", new Vector2(0f, 0.4f));
			Host.Build.LocalizedLabel(tab, "StatPointsCaption", "CharacterCard_StatPoints", new Vector2(-0.4f, 0.3f));
			UILabel points = Host.Build.Label(tab, "StatPoints", "", new Vector2(0f, 0.3f));
			UISprite pointsSprite = Host.Build.Sprite(tab, "StatPointsIcon", "StatPoints", new Vector2(0.1f, 0.3f));
			Host.Build.LocalizedLabel(tab, "HPCaption", "hp", new Vector2(-0.4f, 0.2f));
			UILabel hp = Host.Build.Label(tab, "HP", "", new Vector2(0f, 0.2f));
			Host.Build.LocalizedLabel(tab, "ManaCaption", "CharacterCard_Mana", new Vector2(-0.4f, 0.1f));
			UILabel mana = Host.Build.Label(tab, "Mana", "", new Vector2(0f, 0.1f));
			UILabel gold = Host.Build.Label(tab, "Gold", "", new Vector2(0.6f, 0.5f));
			UILabel health = Host.Build.Label(tab, "Health", "", new Vector2(0.6f, 0.4f));
			UILabel leadership = Host.Build.Label(tab, "Leadership", "", new Vector2(0.6f, 0.3f));
			UILabel defense = Host.Build.Label(tab, "Defense", "", new Vector2(0.6f, 0.2f));
			UILabel magic = Host.Build.Label(tab, "Magic", "", new Vector2(0.6f, 0.1f));

			// Rows sit at y -0.1, -0.3 and -0.5. Each row is at x -0.4 and its first slot is 0.15
			// further right, so the first point lands at x -0.25, where the plus buttons below are
			// placed.
			GameObject magicPoints = StatRow(tab, "MagicPoints", "magicPoint_", -0.1f, "CharacterCard_Magic");
			GameObject attackPoints = StatRow(tab, "AttackPoints", "attackPoint_", -0.3f, "attack");
			GameObject defencePoints = StatRow(tab, "DefencePoints", "defencePoint_", -0.5f, "deffence");
			// On each row's first point, where HeroCardView puts them for a new hero (the tutorial's stat inputs lie over them).
			GameObject magicPlus = Host.Build.Button(tab, "MagicPlus", new Vector2(-0.25f, -0.1f), go, "magicPlus", null, "Plus");
			// Each plus button sends magicPlus, attackPlus or defensePlus to the HeroCard object,
			// which gets HeroCardController at the end.
			GameObject attackPlus = Host.Build.Button(tab, "AttackPlus", new Vector2(-0.25f, -0.3f), go, "attackPlus", null, "Plus");
			GameObject defensePlus = Host.Build.Button(tab, "DefensePlus", new Vector2(-0.25f, -0.5f), go, "defensePlus", null, "Plus");

			Host.Build.Add<HeroCardModel>(go, ("unlockedPopup", popup));
			Host.Build.Add<HeroCardView>(go,
				("levelLabel", levelLabel),
				("healthLabel", health),
				("leadershipLabel", leadership),
				("defenseLabel", defense),
				("magicLabel", magic),
				("xpLabel", xp),
				("attackPoints", attackPoints),
				("defencePoints", defencePoints),
				("magicPoints", magicPoints),
				("statPointsLabel", points),
				("statPointsSprite", pointsSprite),
				("hpLabel", hp),
				("manaLabel", mana),
				("goldLabel", gold),
				("magicPlusObject", magicPlus),
				("attackPlusObject", attackPlus),
				("defensePlusObject", defensePlus),
				("statPointsObject", points.gameObject),
				("heroPortrait", portraits.ToArray()),
				("heroNameLabel", name),
				("heroNames", GameData.HeroNameKeys));
			return Host.Build.Add<HeroCardController>(go);
		}

		/// <summary>A row of stat slots "prefix01".."prefix10" (a sprite each) with its caption.</summary>
		static GameObject StatRow(GameObject parent, string name, string prefix, float y, string captionKey)
		{
			GameObject row = Host.Build.Go(name, parent, new Vector3(-0.4f, y, 0f));
			Host.Build.LocalizedLabel(row, "Caption", captionKey, new Vector2(-0.3f, 0f));
			// Ten slots for i = 1..10. The "00" format names them prefix01..prefix10, and x runs
			// from 0.15 to 1.5 relative to the row.
			for (int i = 1; i <= 10; i++)
				Host.Build.Sprite(row, prefix + i.ToString("00"), "StatPoint", new Vector2(0.15f * i, 0f));
			return row;
		}

		static ArmyCardController ArmyCard(GameObject card, out GameObject tab)
		{
			GameObject go = Host.Build.Go("ArmyCard", card);
			tab = Host.Build.Go("ArmyTab", go);
			tab.SetActive(false);
			GameObject parameters = Host.Build.Go("Parameters", tab, new Vector3(0.6f, 0f, 0f));
			// stats holds the captions' localization keys and statNames the object and dictionary
			// names, paired by index. Each name gets a value label under its own key and a bonus
			// label under "Bonus" plus the name; the view takes them back by key.
			string[] stats = { "hp", "deffence", "attack", "CharacterCard_Dexterity", "CharacterCard_Luck" };
			string[] statNames = { "HP", "Defense", "Attack", "Dexterity", "Luck" };
			var values = new Dictionary<string, UILabel>();
			for (int i = 0; i < stats.Length; i++)
			{
				// For i = 0..4 the rows sit at y 0.4, 0.25, 0.1, -0.05 and -0.2.
				float y = 0.4f - 0.15f * i;
				Host.Build.LocalizedLabel(parameters, statNames[i] + "Caption", stats[i], new Vector2(-0.3f, y));
				values[statNames[i]] = Host.Build.Label(parameters, "Unit" + statNames[i], "", new Vector2(0f, y));
				values["Bonus" + statNames[i]] = Host.Build.Label(parameters, "UnitBonus" + statNames[i], "", new Vector2(0.3f, y));
			}

			GameObject[] units = new GameObject[3];
			UILabel[] stacks = new UILabel[3];
			UISprite[][] sprites = new UISprite[3][];
			string[] handlers = { "firstUnit", "secondUnit", "thirdUnit" };
			for (int u = 0; u < 3; u++)
			{
				// Units sit at x -1 and y 0.4, 0.1 and -0.2. A click sends firstUnit, secondUnit
				// or thirdUnit to the ArmyCard object.
				units[u] = Host.Build.Go("ArmyUnit" + (u + 1), tab, new Vector3(-1f, 0.4f - 0.3f * u, 0f));
				Host.Build.Hitbox(units[u], 0.3f, 0.25f);
				Host.Build.Add<UIButtonMessage>(units[u], ("target", go), ("functionName", handlers[u]));
				stacks[u] = Host.Build.Label(units[u], "Stack", "", new Vector2(0.2f, 0f));
				sprites[u] = new UISprite[3];
				// One portrait per hero for the first three HeroNameKeys, so that table needs at
				// least three entries. Sprite names join unit and key, e.g. "ArmyUnit2_" plus the
				// second key.
				for (int h = 0; h < 3; h++)
					sprites[u][h] = Host.Build.Sprite(units[u], "Portrait" + GameData.HeroNameKeys[h], "ArmyUnit" + (u + 1) + "_" + GameData.HeroNameKeys[h], Vector2.zero);
			}

			Host.Build.Add<ArmyCardModel>(go);
			Host.Build.Add<ArmyCardView>(go,
				("hpLabel", values["HP"]),
				("defenseLabel", values["Defense"]),
				("attackLabel", values["Attack"]),
				("dexterityLabel", values["Dexterity"]),
				("luckLabel", values["Luck"]),
				("bonusAttackLabel", values["BonusAttack"]),
				("bonusDefenseLabel", values["BonusDefense"]),
				("bonusDexterityLabel", values["BonusDexterity"]),
				("bonusLuckLabel", values["BonusLuck"]),
				("firstUnitStack", stacks[0]), ("firstUnitSprite", sprites[0]),
				("secondUnitStack", stacks[1]), ("secondUnitSprite", sprites[1]),
				("thirdUnitStack", stacks[2]), ("thirdUnitSprite", sprites[2]),
				("parameters", parameters),
				("firstUnit", units[0]), ("secondUnit", units[1]), ("thirdUnit", units[2]));
			return Host.Build.Add<ArmyCardController>(go);
		}

		static SpellsCardController SpellsCard(GameObject card, UnlockedPopupController popup)
		{
			GameObject go = Host.Build.Go("SpellsCard", card);
			go.SetActive(false);
			Host.Build.LocalizedLabel(go, "HPCaption", "hp", new Vector2(-1f, 0.6f));
			UILabel hp = Host.Build.Label(go, "HP", "", new Vector2(-0.7f, 0.6f));
			Host.Build.LocalizedLabel(go, "ManaCaption", "CharacterCard_Mana", new Vector2(-1f, 0.5f));
			UILabel mana = Host.Build.Label(go, "Mana", "", new Vector2(-0.7f, 0.5f));
			Host.Build.Button(go, "ShowSpells", new Vector2(-0.3f, 0.6f), go, "showSpells", "CharacterCard_Spells");
			Host.Build.Button(go, "ShowCards", new Vector2(0.3f, 0.6f), go, "showCards", "CharacterCard_Cards");

			GameObject spellsNode = Host.Build.Go("SpellsNode", go);
			// The page arrows sit on the tab object itself, not on spellsNode, at x -1.2 and 1.2,
			// y -0.6.
			GameObject prev = Host.Build.Go("SpellPrev", go, new Vector3(-1.2f, -0.6f, 0f));
			GameObject next = Host.Build.Go("SpellNext", go, new Vector3(1.2f, -0.6f, 0f));
			SpellSlots spellSlots = Slots<SpellSlots>(spellsNode, "Spell", GameData.CharacterCardSpells(), GameData.CharacterCardSpellSlots, prev, next);
			// Both slot objects are marked as preview containers and given the unlocked popup,
			// which is null when the level has no hub.
			Fields.Set(spellSlots, "isItAPreviewSpellContainer", true);
			Fields.Set(spellSlots, "previewPopup", popup);
			// The arrows call prevPage and nextPage on spellsNode, which holds the SpellSlots
			// added by Slots. PageButton leaves them hidden.
			PageButton(prev, spellSlots, "prevPage");
			PageButton(next, spellSlots, "nextPage");

			GameObject cardsNode = Host.Build.Go("CardsNode", go);
			// These two get no hitbox, sprite or handler and are made inactive. They fill
			// CardSlots' prev and next references.
			GameObject cardsPrev = Host.Build.Go("CardPrev", cardsNode);
			GameObject cardsNext = Host.Build.Go("CardNext", cardsNode);
			cardsPrev.SetActive(false);
			cardsNext.SetActive(false);
			CardSlots cardSlots = Slots<CardSlots>(cardsNode, "Card", GameData.CharacterCardCards(), GameData.CharacterCardCardSlots, cardsPrev, cardsNext);
			Fields.Set(cardSlots, "isItAPreviewCardContainer", true);
			Fields.Set(cardSlots, "previewPopup", popup);
			// The cards list starts hidden, so the spells list is the one showing when this tab
			// opens.
			cardsNode.SetActive(false);

			Host.Build.Add<SpellsCardModel>(go, ("spellsSlot", spellSlots), ("cardsSlot", cardSlots));
			Host.Build.Add<SpellsCardView>(go,
				("spellsNode", spellsNode), ("cardsNode", cardsNode),
				("spellNext", next), ("spellPrev", prev),
				("hpLabel", hp), ("manaLabel", mana));
			return Host.Build.Add<SpellsCardController>(go);
		}

		/// <summary>
		/// A slots object on node: its graphics ("&lt;name&gt;&lt;suffix&gt;", a GUISlotPlacement and an icon
		/// each) under "Graphics", and its clickable slots ("Slot1".., a "Label" each) reporting to it.
		/// </summary>
		static T Slots<T>(GameObject node, string suffix, IEnumerable<(string name, string icon)> items, int slotCount, GameObject prev, GameObject next) where T : SlotsObject
		{
			GameObject graphics = Host.Build.Go(suffix + "Graphics", node);
			foreach (var (name, icon) in items)
			{
				// Named item name plus suffix, e.g. an item A with suffix "Spell" gives "ASpell";
				// its sprite shows the item's icon.
				GameObject item = Host.Build.Go(name + suffix, graphics);
				Host.Build.Add<GUISlotPlacement>(item);
				Host.Build.Add<UISprite>(item).spriteName = icon;
			}
			var slots = new List<GameObject>();
			// Added before the slots, so each slot's UISlotMessage can take it as target.
			T slotsObject = Host.Build.Add<T>(node);
			for (int i = 0; i < slotCount; i++)
			{
				// Four slots per row. Column i % 4 gives x -0.9, -0.3, 0.3, 0.9 and row i / 4
				// gives y 0.2, -0.2 and so on; e.g. i = 5 lands at (-0.3, -0.2). Names run
				// SpellSlot1, SpellSlot2 and so on.
				GameObject slot = Host.Build.Go(suffix + "Slot" + (i + 1), node, new Vector3(-0.9f + 0.6f * (i % 4), 0.2f - 0.4f * (i / 4), 0f));
				Host.Build.Hitbox(slot, 0.3f, 0.3f);
				Host.Build.Label(slot, "Label", "", new Vector2(0f, -0.15f));
				Host.Build.Add<UISlotMessage>(slot, ("target", slotsObject));
				slot.SetActive(false);
				slots.Add(slot);
			}
			// Set after the loop, so availableSlots holds every slot in build order.
			Host.Build.Set(slotsObject,
				("itemsParent", graphics),
				("prevPageObject", prev),
				("nextPageObject", next),
				("availableSlots", slots));
			return slotsObject;
		}

		static void PageButton(GameObject go, SlotsObject target, string functionName)
		{
			// The arrow sprite is named after the handler, e.g. "Arrow_prevPage", and the message
			// goes to the slots component's object.
			Host.Build.Hitbox(go, 0.15f, 0.15f);
			Host.Build.Sprite(go, "Arrow", "Arrow_" + functionName, Vector2.zero);
			Host.Build.Add<UIButtonMessage>(go, ("target", target.gameObject), ("functionName", functionName));
			go.SetActive(false);
		}

		static CardsCardController CardsCard(GameObject card)
		{
			GameObject go = Host.Build.Go("CardsCard", card);
			go.SetActive(false);
			// Three deck slots at x -1 and y 0.5, 0.15 and -0.2. A click sends firstCard,
			// secondCard or thirdCard to the CardsCard object; each slot's child sprite is what
			// the view gets as selected.
			GameObject[] active = new GameObject[3];
			UISlicedSprite[] selected = new UISlicedSprite[3];
			string[] names = { "FirstCard", "SecondCard", "ThirdCard" };
			string[] handlers = { "firstCard", "secondCard", "thirdCard" };
			for (int i = 0; i < 3; i++)
			{
				active[i] = Host.Build.Go(names[i], go, new Vector3(-1f, 0.5f - 0.35f * i, 0f));
				Host.Build.Hitbox(active[i], 0.3f, 0.3f);
				Host.Build.Add<UIButtonMessage>(active[i], ("target", go), ("functionName", handlers[i]));
				selected[i] = Host.Build.Add<UISlicedSprite>(Host.Build.Go("Sprite", active[i]));
			}
			GameObject example = Host.Build.Go("ExampleCard", go);
			Host.Build.Add<UISlicedSprite>(Host.Build.Go("Sprite", example));
			// The maximized card sits at z -0.2, in front of the list. Its arrows and close button
			// send to the CardsCard object; AddCard and RemoveCard are bare children handed to the
			// view.
			GameObject maximized = Host.Build.Go("MaximizedCard", go, new Vector3(0f, 0f, -0.2f));
			UISlicedSprite maximizedSprite = Host.Build.Add<UISlicedSprite>(Host.Build.Go("Sprite", maximized));
			GameObject add = Host.Build.Go("AddCard", maximized);
			GameObject remove = Host.Build.Go("RemoveCard", maximized);
			Host.Build.Button(maximized, "PreviousCard", new Vector2(-0.8f, 0f), go, "previousCard", null, "Arrow_prevPage");
			Host.Build.Button(maximized, "NextCard", new Vector2(0.8f, 0f), go, "nextCard", null, "Arrow_nextPage");
			Host.Build.Button(maximized, "CloseMaximizedCard", new Vector2(0.8f, 0.6f), go, "maximizedCardClosed", null, "Close");

			Host.Build.Add<CardsCardModel>(go);
			Host.Build.Add<CardsCardView>(go,
				("firstCardActive", active[0]), ("secondCardActive", active[1]), ("thirdCardActive", active[2]),
				("firstCardSelected", selected[0]), ("secondCardSelected", selected[1]), ("thirdCardSelected", selected[2]),
				("exampleCardObject", example),
				("maximizedCardObject", maximized),
				("maximizedCardSprite", maximizedSprite),
				("addCardObject", add),
				("removeCardObject", remove));
			return Host.Build.Add<CardsCardController>(go);
		}

		static QuestsCardController QuestsCard(GameObject card)
		{
			GameObject go = Host.Build.Go("QuestsCard", card);
			go.SetActive(false);
			Host.Build.LocalizedLabel(go, "QuestsTitle", "CharacterCard_Quests", new Vector2(0f, 0.6f));
			GameObject example = Host.Build.Go("ExampleQuest", go);
			Host.Build.Label(example, "Text", "", Vector2.zero);
			// Kept inactive and handed to the model as exampleQuestObject, with one empty Text
			// label.
			example.SetActive(false);
			Host.Build.Add<QuestsCardModel>(go, ("exampleQuestObject", example));
			Host.Build.Add<QuestsCardView>(go);
			return Host.Build.Add<QuestsCardController>(go);
		}

		#endregion

		/// <summary>A live root object of that name (kept from an earlier scene, or made in this build).</summary>
		static GameObject Live(string name)
		{
			// Scans every object and returns the first match. Null entries are skipped, and only
			// an exact name on a root object counts, so a child with that name under another root
			// is not found.
			foreach (GameObject go in Engine.AllGameObjects)
			{
				if (go != null && go.name == name && go.transform.parent == null)
					return go;
			}
			return null;
		}
	}
}
