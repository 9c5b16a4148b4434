// Achievements reported through GameCenterAchievementManager and Social, the debug
// keys and button with the in-game Logger, the retry of a failed report, and the game's callers.
using Host;
using UnityEngine;
using Xunit;

public class AchievementsTest : HostTest
{
	const string Id = GameData.AchievementGuidPrefix;

	static string LoggerText()
	{
		return Label("DebugTools/Camera/Anchor/Panel/LoggerLabel");
	}

	[Fact]
	public void DebugKeysAndButtonReportAndTheLoggerShowsTheLastLines()
	{
		Start();
		// The debug button is tapped where it shows.
		string output = Run("wait 2\nkey F3\nkey F4\ntapat DebugAchievementButton");
		Assert.Contains("Social.ReportProgress " + Id + "Finnish_Act_One 100", output);
		Assert.Contains("Social.ReportProgress " + Id + "Kill_At_Least_1000_Enemy_Units 10", output);
		Assert.Contains("Social.ReportProgress " + Id + "Kill_At_Least_2500_Enemy_Units 20", output);
		Assert.StartsWith("1: D:Requested achievement Finnish_Act_One, call type: Set with value 1\n2: D:Requested achievement Kill_At_Least_1000_Enemy_Units", LoggerText());

		Run("key F2");
		Assert.False(PlayerPrefs.HasKey("ACH_Finnish_Act_One"));
		Assert.EndsWith("3: D:Achievements reset\n", LoggerText());

		// Only the last ten lines are kept, numbered on.
		Run(string.Concat(System.Linq.Enumerable.Repeat("key F3\n", 9)));
		Assert.StartsWith("3: D:Achievements reset\n4: ", LoggerText());
		Run("key F3");
		Assert.StartsWith("4: ", LoggerText());
	}

	[Fact]
	public void AFailedReportKeptInPrefsIsSentAgainAfterTheRetryDelay()
	{
		Start();
		Run("wait 2");
		// As AchievementRequestCallback stores a failed SetLarger report.
		StoredData.SaveIntValue("Max_Stats_Dessan", 1);
		StoredData.SaveIntValue("Max_Stats_Dessan_Type", 1);
		string output = Run("wait 10");
		Assert.Contains("Social.ReportProgress " + Id + "Max_Stats_Dessan 100", output);
		Assert.False(PlayerPrefs.HasKey("Max_Stats_Dessan"));
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_Max_Stats_Dessan"));
	}

	[Fact]
	public void ReachingAct2AndMaxedStatsReport()
	{
		System.IO.File.WriteAllText(PrefsFile,
			"i\tPaladin_Player_StatPoints\t1\ni\tPaladin_Player_MagicLevel\t9\ni\tPaladin_Player_AttackLevel\t10\ni\tPaladin_Player_DefenseLevel\t10\n");
		Start("Level_07_Act1_chapter_3");
		string output = Run("wait 1\nclick CharacterCardButton\nclick MagicPlus");
		Assert.Contains("Social.ReportProgress " + Id + "Max_Stats_Cedric 100", output);

		GameMaster.Instance.LoadLevel("act2", true);
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_Finnish_Act_One"));
	}
}
