using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// In a campaign fight the enemy side takes its turns by itself once the queue reaches
/// it (act 2's first chapter: the necromancer's 6 skeletons and 3 ghosts against the fight NPC, a
/// mage with 4 and 3 skeletons; the queue runs ghosts, skeletons, the hero, then the enemy bands
/// and their mage).
/// </summary>
public class EnemyTurnTest : CampaignFightTest
{
	[Fact]
	public void TheEnemyBandsWalkTowardTheArmyTheirMageCastsAndTheTurnPassesBack()
	{
		EnterFight(spells: new[] { "Fireball" });
		BoardEntity skeletons = Unit("PlayerUnit_01");
		EnemyMage mage = (EnemyMage)Unit("EnemyMage");
		int hp = skeletons.Properties.HP;

		// The player's three turns skipped: the queue reaches the first enemy band.
		Run("click SkipButton\nwait 0.5\nclick SkipButton\nwait 0.5\nclick SkipButton\nwait 0.5");
		Assert.Same(Unit("EnemyUnit_01"), Current);

		// Both bands walk their two cells toward the player's army, then the mage's Fireball hits
		// the skeletons (its best target) and costs its MP; the ghosts' turn comes round again.
		string output = Run("wait 8\nscreen");
		Assert.Equal(new Vector2(12f, 2f), Unit("EnemyUnit_01").Properties.BoardPosition);
		Assert.Equal(new Vector2(12f, 4f), Unit("EnemyUnit_02").Properties.BoardPosition);
		Assert.Contains("MasterAudio.PlaySound SpellFireball", output);
		Assert.True(skeletons.Properties.HP < hp, "the skeletons' HP stayed " + hp);
		Assert.Equal(10 - 5, mage.MageProperties.MP);
		Assert.Same(Unit("PlayerUnit_02"), Current);
		Assert.Contains("BattleGUI/SkipButton/Label \"Skip\"", output);

		// AISettings' map visualisation is on: the influence map shows the player's strength in
		// blue and the enemy's in red.
		Texture2D map = (Texture2D)BattleMaster.Instance.GetComponent<GUITexture>().texture;
		Assert.True(map.GetPixel(0, 4).b > map.GetPixel(0, 4).r);
		Assert.True(map.GetPixel(14, 11).r > map.GetPixel(14, 11).b);
	}
}
