using System.Collections.Generic;
using Weldedex.Achievements;

/// <summary>
/// Remembers in the prefs which spells each hero has cast. Casting the hero's most powerful spell
/// (the last offence spell of the skill tree) sets Use_Most_Powerfull_Spell, and once every spell
/// of the hero's skill tree has been cast, Use_All_Spells is set.
/// A plain class: Unity would reject a MonoBehaviour Update taking a parameter.
/// </summary>
public class SpellAchievements
{
	private static readonly string UsedKeyPrefix = "SpellUsed_";

	private static SpellAchievements _instance = null;
	public static SpellAchievements Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SpellAchievements();
			}
			return _instance;
		}
	}

	public void Update(string _spell, PlayerCharacterType _hero)
	{
		string hero = _hero.ToString();
		StoredData.SaveIntValue(UsedKeyPrefix + hero + "_" + _spell, 1);

		List<string> offenceSpells = LevelUpSettings.Instance.GetOffenceSpells(hero, LevelUpSettings.Instance.MaxMagicPoints);
		List<string> allSpells = new List<string>(offenceSpells);
		allSpells.AddRange(LevelUpSettings.Instance.GetDefenseSpells(hero, LevelUpSettings.Instance.MaxDefencePoints));
		if (allSpells.Count == 0)
		{
			return;
		}

		if (offenceSpells.Count > 0 && offenceSpells[offenceSpells.Count - 1] == _spell)
		{
			AchievementManager.Instance.SetStatsValue(GetKey(_hero, AchievementKeys.Use_Most_Powerfull_Spell_Cedric, AchievementKeys.Use_Most_Powerfull_Spell_Dessan, AchievementKeys.Use_Most_Powerfull_Spell_Istis), 1);
		}

		if (allSpells.TrueForAll(x => StoredData.HasKey(UsedKeyPrefix + hero + "_" + x)))
		{
			AchievementManager.Instance.SetStatsValue(GetKey(_hero, AchievementKeys.Use_All_Spells_Cedric, AchievementKeys.Use_All_Spells_Dessan, AchievementKeys.Use_All_Spells_Istis), 1);
		}
	}

	/// <summary>
	/// Paladin is Cedric, Mage is Dessan, Elf is Istis.
	/// </summary>
	private AchievementKeys GetKey(PlayerCharacterType _hero, AchievementKeys _cedric, AchievementKeys _dessan, AchievementKeys _istis)
	{
		switch (_hero)
		{
			case PlayerCharacterType.Mage:
				return _dessan;
			case PlayerCharacterType.Elf:
				return _istis;
			default:
				return _cedric;
		}
	}
}
