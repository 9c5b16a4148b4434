// Level from XP: the act's XP table (the host's, scaled by the act) gives the level, and each
// level gained its stat points.
using Xunit;

public class LevelUpRulesTest : HostTest
{
	[Theory]
	[InlineData("Level_05_Act1_chapter_1", 4)]  // thresholds 100, 250, 450, 700, 1000
	[InlineData("Level_08_Act2_chapter_1", 3)]  // times 1.5: 150, 375, 675, 1050
	[InlineData("Level_11_Act3_chapter_1", 2)]  // times 2: 200, 500, 900
	public void XpGivesTheLevelOfTheActsTableAndPointsForEachLevelGained(string level, int reached)
	{
		Start(level);
		Run("wait 1");
		int points = PlayerData.Instance.Stats.CurrentStatPoints;

		PlayerData.Instance.addXP(700);

		Assert.Equal((reached, points + 2 * reached), (PlayerData.Instance.Stats.Level, PlayerData.Instance.Stats.CurrentStatPoints));
	}
}
