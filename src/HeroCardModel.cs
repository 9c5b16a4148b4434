/*
 * Exposes the hero's level, experience and stat levels read live from PlayerData, with HP and MP
 * derived through LevelUpSettings, and spends a stat point in addStat. During each addStat it
 * listens for unit-special and spell unlocks, so every unlock raised by that change opens a popup.
 * It then saves the stats and refreshes the view.
 */
using UnityEngine;

public class HeroCardModel : Model
{

    public int Level {      get { return PlayerData.Instance.Stats.Level; }    }
    public int XP { get { return PlayerData.Instance.Stats.XP; } }
    /// <summary>
    /// Asks for the threshold of the level after the current one: at level 4 it queries
    /// getNextLevelXP(5).
    /// </summary>
    public int NextLevelXP { get { return LevelUpSettings.Instance.getNextLevelXP(PlayerData.Instance.Stats.Level + 1); } }
    public int Health { get { return PlayerData.Instance.Stats.HealthLevel; } }
    public int Leadership { get { return PlayerData.Instance.Stats.LeadershipLevel; } }
    public int Attack { get { return PlayerData.Instance.Stats.AttackLevel; } }
    public int Defense { get { return PlayerData.Instance.Stats.DefenseLevel; } }
    public int Magic { get { return PlayerData.Instance.Stats.MagicLevel; } }
    public int StatPoints { get { return PlayerData.Instance.Stats.CurrentStatPoints; } }

    public int HP { get { return LevelUpSettings.Instance.getHP(Health); } }
    public int MP { get { return LevelUpSettings.Instance.getMP(Magic); } }
    public int Gold { get { return PlayerData.Instance.Stats.Gold; } }

    [SerializeField]
    private UnlockedPopupController unlockedPopup;

    public enum MageStat
    {
        ATTACK = 0,
        MAGIC = 1,
        DEFENSE = 2
    }

    public void resetStatPoints()
    {
    }

    public void addStat(MageStat _stat)
    {
		// Listeners are attached before the increment and the spell update, which can raise the
		// unlock events, and removed right after, so popups come only from this call.
		AddUnlockListeners ();
		PlayerData.Instance.Stats.IncrementStat(_stat);

        // Attack changes leave the spell list alone; only defense and magic rebuild it from the
        // skill tree.
        if (_stat == MageStat.DEFENSE || _stat == MageStat.MAGIC)
        {
            PlayerData.Instance.UpdateSpellsFromSkilltree();
        }
		
        PlayerData.Instance.Stats.saveData();
		
        RemoveUnlockListeners ();
        view.refreshView();
    }
		
	private void AddUnlockListeners()
	{
		PlayerData.Instance.Stats.OnSpecialUnlocked += ShowUnitSpecialDescription;
		PlayerData.Instance.Spells.OnSpellAdded += ShowSpellDescription;
	}
		
	private void RemoveUnlockListeners()
	{
		PlayerData.Instance.Stats.OnSpecialUnlocked -= ShowUnitSpecialDescription;
		PlayerData.Instance.Spells.OnSpellAdded -= ShowSpellDescription;
	}

	private void ShowUnitSpecialDescription(UnitProperties unit)
	{
		// Special-attack popups use the unit's portrait and its specials texts and atlas, with an
		// empty card name.
		unlockedPopup
					.showPopup(unit.PortraitSpriteName,
							   unit.SpecialsDescription.getLocalizedUnlockText(),
							   unit.SpecialsDescription.getLocalizedDescriptionText(),
							   unit.SpecialsDescription.getCustomPortraitAtlas(), UnlockedPopupModel.Type.SpecialAttack, string.Empty);
	}
	
	private void ShowSpellDescription(string spellName)
	{
		Spell spell = EffectsDatabase.Instance.getSpell(spellName);
		unlockedPopup.showPopup(spell.Description.getIconSpriteName(),
		                      spell.Description.getLocalizedUnlockText(),
		                      spell.Description.getLocalizedDescriptionText(),
		                      spell.Description.getCustomPortraitAtlas(), UnlockedPopupModel.Type.Spell, string.Empty);
	}
    
}
