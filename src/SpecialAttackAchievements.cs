using System.Collections.Generic;
using Weldedex.Achievements;

/// <summary>
/// Remembers in the prefs which unit special attacks have been used; once all three units of a
/// hero's faction have used theirs, that hero's Use_All_Special_Attacks achievement is set.
/// A plain class: Unity would reject a MonoBehaviour Update taking a parameter.
/// </summary>
public class SpecialAttackAchievements
{
	private static readonly string UsedKeyPrefix = "SpecialAttackUsed_";

	private static SpecialAttackAchievements _instance = null;
	public static SpecialAttackAchievements Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SpecialAttackAchievements();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Each hero's units, as in GameMaster.IsUnitAdequateForPlayer.
	/// </summary>
	private readonly Dictionary<AchievementKeys, BoardEntityType[]> factions = new Dictionary<AchievementKeys, BoardEntityType[]>
	{
		{ AchievementKeys.Use_All_Special_Attacks_Cedric, new BoardEntityType[] { BoardEntityType.Pesant, BoardEntityType.Crossbowman, BoardEntityType.Templar } },
		{ AchievementKeys.Use_All_Special_Attacks_Dessan, new BoardEntityType[] { BoardEntityType.Undead, BoardEntityType.Ghost, BoardEntityType.DeathAngel } },
		{ AchievementKeys.Use_All_Special_Attacks_Istis, new BoardEntityType[] { BoardEntityType.ElfCrossbowman, BoardEntityType.ElfAssassin, BoardEntityType.Troll } }
	};

	public void Update(BoardEntityType _unitType)
	{
		StoredData.SaveIntValue(UsedKeyPrefix + _unitType.ToString(), 1);

		foreach (KeyValuePair<AchievementKeys, BoardEntityType[]> faction in factions)
		{
			if (System.Array.IndexOf(faction.Value, _unitType) >= 0 && System.Array.TrueForAll(faction.Value, x => StoredData.HasKey(UsedKeyPrefix + x.ToString())))
			{
				AchievementManager.Instance.SetStatsValue(faction.Key, 1);
			}
		}
	}
}
