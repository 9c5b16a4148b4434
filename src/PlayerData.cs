using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's profile: stats, army, spellbook and cards of the current hero, saved through
/// StoredData under the hero-name prefix. Lives on the persistent GameMaster object; the newest
/// instance to wake becomes the global one.
/// </summary>
public class PlayerData : MonoBehaviour, IStoreable
{
	/// <summary>
	/// A hero leads at most one stack per ElementValue slot (FIRST..THIRD).
	/// </summary>
	private const int MAX_UNIT_STACKS = (int)ElementValue.NONE;

	private static PlayerData _instance = null;
	public static PlayerData Instance { get { return _instance; } }

	public System.Action<int> OnGoldChanged;

	[SerializeField]
	private PlayerStats stats = new PlayerStats();
	[SerializeField]
	private PlayerUnitsData unitsData = new PlayerUnitsData();
	[SerializeField]
	private PlayerSpellsData spellsData = new PlayerSpellsData();
	[SerializeField]
	private List<CardSaved> cards = new List<CardSaved>();

	#region Properties

	public PlayerStats Stats
	{
		get { return stats; }
	}

	public PlayerSpellsData Spells
	{
		get { return spellsData; }
	}

	/// <summary>
	/// A copy, as PlayerCardsNames: EffectsDatabase.getSpells removes the names it finds from the
	/// list it is given.
	/// </summary>
	public List<string> PlayerSpells
	{
		get { return new List<string>(spellsData.PlayerSpells); }
	}

	public List<UnitStackedData> Units
	{
		get { return unitsData.Units; }
	}

	public int TotalUnits
	{
		get { return unitsData.TotalUnits; }
	}

	public List<CardSaved> PlayerCards
	{
		get { return cards; }
	}

	public List<string> PlayerCardsNames
	{
		get { return cards.Select(x => x.Name).ToList(); }
	}

	/// <summary>
	/// LevelUpSettings.getLevelForXP never returns more than the length of its XP table.
	/// </summary>
	public int MaxLevel
	{
		get { return LevelUpSettings.Instance.XPLevelCount; }
	}

	#endregion

	#region IStoreable implementation

	public void loadData()
	{
		stats.loadData();
		unitsData.loadData();
		spellsData.loadData();
		loadCards(stats.CurrentCharacterName);
	}

	public void saveData()
	{
		stats.saveData();
		unitsData.saveData();
		spellsData.saveData();
		saveCards(stats.CurrentCharacterName);
	}

	public void saveLevelStartDataCopy()
	{
		stats.saveLevelStartDataCopy();
		unitsData.saveLevelStartDataCopy();
		spellsData.saveLevelStartDataCopy();
		saveCards(CopyPrefix() + stats.CurrentCharacterName);
	}

	public void loadLevelStartDataCopy()
	{
		stats.loadLevelStartDataCopy();
		unitsData.loadLevelStartDataCopy();
		spellsData.loadLevelStartDataCopy();
		loadCards(CopyPrefix() + stats.CurrentCharacterName);
	}

	#endregion

	#region Save and load

	/// <summary>
	/// Saves one part a frame, so a checkpoint does not stall the frame it is reached in.
	/// </summary>
	public void saveDataAsynchronously()
	{
		StartCoroutine(saveDataInSteps());
	}

	public void saveUnits()
	{
		unitsData.saveData();
	}

	/// <summary>
	/// On the first play of a campaign level (the played flag is set only by a later load of it),
	/// the hero of the level gets the level's start data. The level-start copy is taken just before,
	/// so a restart restores the hero as they entered the level and the start data is added again.
	/// </summary>
	public void AddDataIfNecessary()
	{
		if (GameSavedData.HasLevelBeenAlreadyPlayed())
		{
			return;
		}

		GameObject levelSetup = GameMaster.Instance.LevelSetupObject;
		stats.loadDefaultData();
		loadData();
		saveLevelStartDataCopy();

		GoldAutoAdder goldAdder = levelSetup.GetComponent<GoldAutoAdder>();
		if (goldAdder != null)
		{
			addGold(goldAdder.GoldToSet);
		}

		UnitsAutoAdder unitsAdder = levelSetup.GetComponent<UnitsAutoAdder>();
		if (unitsAdder != null)
		{
			foreach (UnitsPropertiesNPC unit in unitsAdder.UnitsToAdd)
			{
				addUnit(unit.UnitType.ToString(), unit.StackedUnits);
			}
		}

		SpellsAutoAdder spellsAdder = levelSetup.GetComponent<SpellsAutoAdder>();
		if (spellsAdder != null)
		{
			foreach (string spell in spellsAdder.SpellsToAdd)
			{
				spellsData.AddSpell(spell);
			}
		}

		saveData();
	}

	#endregion

	#region Progress

	/// <summary>
	/// Every level gained grants the bonus stat points and queues its level-up popup; the spellbook
	/// is then refreshed.
	/// </summary>
	public void addXP(int _xp)
	{
		stats.XP += _xp;
		int newLevel = LevelUpSettings.Instance.getLevelForXP(stats.XP);
		while (stats.Level < newLevel)
		{
			stats.Level++;
			stats.CurrentStatPoints += LevelUpSettings.Instance.BonusStatPointsPerLevel;
			showLevelUpPopup();
		}
		spellsData.AddLevelSpells(stats.MagicLevel, stats.DefenseLevel);
	}

	public void autoAddXpToNextLevel()
	{
		if (stats.Level < MaxLevel)
		{
			addXP(LevelUpSettings.Instance.getNextLevelXP(stats.Level + 1) - stats.XP);
		}
	}

	public void UpdateSpellsFromSkilltree()
	{
		spellsData.AddLevelSpells(stats.MagicLevel, stats.DefenseLevel);
		spellsData.saveData();
	}

	/// <summary>
	/// A negative amount pays.
	/// </summary>
	public void addGold(int _gold)
	{
		stats.Gold += _gold;
		if (OnGoldChanged != null)
		{
			OnGoldChanged(stats.Gold);
		}
	}

	#endregion

	#region Units

	/// <summary>
	/// Joins the stack of that type, or opens a new one.
	/// </summary>
	public void addUnit(string _type, int _count)
	{
		UnitStackedData stack = findStack(_type);
		if (stack != null)
		{
			stack.StackedUnits += _count;
		}
		else
		{
			unitsData.Units.Add(new UnitStackedData(unitsData.TotalUnits, _type, _count));
		}
	}

	public void removeUnit(string _type)
	{
		UnitStackedData stack = findStack(_type);
		if (stack != null)
		{
			unitsData.Units.Remove(stack);
			reindexUnits();
		}
	}

	public void removeAllUnits()
	{
		unitsData.Units.Clear();
	}

	/// <summary>
	/// A type already in the army can always take more; a new type needs a free stack.
	/// </summary>
	public bool canAddUnit(string _type)
	{
		return findStack(_type) != null || unitsData.TotalUnits < MAX_UNIT_STACKS;
	}

	public string getUnitName(int _index)
	{
		return unitsData.Units[_index].Name;
	}

	public int getStackForUnit(int _index)
	{
		return unitsData.Units[_index].StackedUnits;
	}

	/// <summary>
	/// The stack of the hero's unit of that level (its first, second or third faction unit), 0 if
	/// the army has none.
	/// </summary>
	public int getStackForUnitOfLevel(ElementValue _level)
	{
		UnitStackedData stack = findStack(getUnitTypeOfLevel((int)_level).ToString());
		return stack != null ? stack.StackedUnits : 0;
	}

	public string getUnitNguiSpriteName(int _level)
	{
		return getUnitProperties(_level).NguiSpriteName;
	}

	public UnitProperties getUnitProperties(int _level)
	{
		return UnitSettings.Instance.getUnitProperties(getUnitTypeOfLevel(_level));
	}

	#endregion

	#region Cards

	public void addCard(string _name)
	{
		cards.Add(new CardSaved(_name));
	}

	public void removeCard(string _name)
	{
		CardSaved card = cards.Find(x => x.Name == _name);
		if (card != null)
		{
			cards.Remove(card);
		}
	}

	public void removeAllCards()
	{
		cards.Clear();
	}

	#endregion

	#region Private methods

	private IEnumerator saveDataInSteps()
	{
		stats.saveData();
		yield return null;
		unitsData.saveData();
		yield return null;
		spellsData.saveData();
		yield return null;
		saveCards(stats.CurrentCharacterName);
	}

	/// <summary>
	/// On the GUI hub's Popup, whose emptying TutorialController waits for; the text names the level
	/// just reached.
	/// </summary>
	private void showLevelUpPopup()
	{
		UnlockedPopupController popup = GameGUIController.Instance.Popup;
		string header = LanguageKeys.POPUP_LevelUp();
		popup.getPopupModel().addPopup(() => popup.showPopup(string.Empty, header, string.Empty));
	}

	private UnitStackedData findStack(string _type)
	{
		return unitsData.Units.Find(x => x.Name == _type);
	}

	private void reindexUnits()
	{
		for (int i = 0; i < unitsData.Units.Count; i++)
		{
			unitsData.Units[i].Index = i;
		}
	}

	/// <summary>
	/// Each hero leads three unit types, weakest first (the same lists as GameMaster.IsUnitAdequateForPlayer).
	/// </summary>
	private BoardEntityType getUnitTypeOfLevel(int _level)
	{
		switch (stats.CurrentCharacter)
		{
			case PlayerCharacterType.Mage:
				return new BoardEntityType[] { BoardEntityType.Undead, BoardEntityType.Ghost, BoardEntityType.DeathAngel }[_level];
			case PlayerCharacterType.Elf:
				return new BoardEntityType[] { BoardEntityType.ElfCrossbowman, BoardEntityType.ElfAssassin, BoardEntityType.Troll }[_level];
			default:
				return new BoardEntityType[] { BoardEntityType.Pesant, BoardEntityType.Crossbowman, BoardEntityType.Templar }[_level];
		}
	}

	/// <summary>
	/// Keys "<hero>_PlayerCards_Total" and "<hero>_PlayerCards_NN" (NN from 01), as the units and spells.
	/// </summary>
	private void saveCards(string _prefix)
	{
		StoredData.SaveIntValue(_prefix + "_PlayerCards_Total", cards.Count);
		for (int i = 0; i < cards.Count; i++)
		{
			cards[i].Save(i + 1, _prefix);
		}
	}

	private void loadCards(string _prefix)
	{
		int total = StoredData.LoadIntValue(_prefix + "_PlayerCards_Total");
		cards.Clear();
		for (int i = 0; i < total; i++)
		{
			cards.Add(CardSaved.Load(i + 1, _prefix));
		}
	}

	private static string CopyPrefix(int copyId = 0)
	{
		return string.Format("Copy{0:000}Of_", copyId);
	}

	#endregion

	void Awake()
	{
		_instance = this;
	}
}
