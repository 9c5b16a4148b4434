using UnityEngine;

namespace Weldedex.Achievements
{
	/// <summary>
	/// Keeps each achievement's stat in the prefs and reports its progress (stat / goal, in percent)
	/// through Social under the GUID the key bindings give. A failed report is stored by the base
	/// class and sent again by its retry loop, as a SetLarger of the whole stat so nothing is counted
	/// twice.
	/// </summary>
	public class GameCenterAchievementManager : AchievementManager, AchievementManager.IResetable
	{
		private static readonly string StatKeyPrefix = "ACH_";

		/// <summary>
		/// The stat at which each achievement is complete, indexed by AchievementKeys; keys past the
		/// end need 1.
		/// </summary>
		[SerializeField]
		private int[] goals = new int[] {
			1, 1, 1,		// Max_Stats_*
			1, 1, 1, 1, 1,	// Finnish_*
			300, 500,		// Deal_Damage_More_Than_*
			1, 1, 1,		// Use_All_Special_Attacks_*
			1, 1, 1,		// Use_Most_Powerfull_Spell_*
			1, 1, 1,		// Use_All_Spells_*
			1000, 2500		// Kill_At_Least_*_Enemy_Units
		};

		protected override void Awake()
		{
			base.Awake();
			Instance = this;
			// Set before OnEnable, which starts the retry loop only once the bindings are known.
			KeyBinding = AchievementKeysBindings.Instance;
		}

		public override void SetStatsValue(AchievementKeys key, int value = 1)
		{
			SaveStat(key, value);
			Report(key);
		}

		public override void SetLargerStatsValue(AchievementKeys key, int value = 1)
		{
			// An equal value reports again: the retry loop resends a failed report this way.
			if (value >= LoadStat(key))
			{
				SaveStat(key, value);
				Report(key);
			}
		}

		public override void AddValueToStats(AchievementKeys key, int value = 1)
		{
			SaveStat(key, LoadStat(key) + value);
			Report(key);
		}

		/// <summary>
		/// Forgets every achievement's stat and every request waiting for a retry.
		/// </summary>
		public void ResetAchivements()
		{
			foreach (AchievementKeys key in System.Enum.GetValues(typeof(AchievementKeys)))
			{
				StoredData.RemoveKey(StatKeyPrefix + key.ToString());
				StoredData.RemoveKey(key.ToString());
				StoredData.RemoveKey(key.ToString() + RequestTypeKeySuffix);
			}
			Weldedex.DebugTools.Logger.Log("D:Achievements reset");
		}

		private int LoadStat(AchievementKeys key)
		{
			return StoredData.LoadIntValue(StatKeyPrefix + key.ToString());
		}

		private void SaveStat(AchievementKeys key, int value)
		{
			StoredData.SaveIntValue(StatKeyPrefix + key.ToString(), value);
		}

		private void Report(AchievementKeys key)
		{
			AchievementKeysBindings bindings = KeyBinding != null ? KeyBinding : AchievementKeysBindings.Instance;
			if (bindings == null || (int)key >= bindings.AchievementGUIDs.Length)
			{
				Debug.LogWarning("No achievement id for " + key.ToString());
				return;
			}
			if (System.Array.IndexOf(bindings.AchievementsIgnored, key) >= 0)
			{
				return;
			}

			int stat = LoadStat(key);
			int goal = (int)key < goals.Length ? goals[(int)key] : 1;
			double percent = Mathf.Clamp01((float)stat / goal) * 100.0;
			AchievementRequestCallback request = new AchievementRequestCallback(key, Type.SetLarger, stat);
			Social.ReportProgress(bindings.GetGUID(key), percent, request.Callback);
		}
	}
}
