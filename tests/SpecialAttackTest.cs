using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A unit's special attack with its QTE minigame, in a campaign fight, one kind a test:
/// the special button is offered once the hero's attack level allows it (a first use shows its
/// description popup), the selections it needs are asked in turn, the QTE's objects appear, the
/// player's taps and drags are judged and the result becomes the unit's bonus or effect; a missed
/// QTE gives the weaker result; the special is used once and SpecialAttackAchievements records it.
/// </summary>
public class SpecialAttackTest : CampaignFightTest
{
	const string Act1 = "Level_05_Act1_chapter_1";   // the paladin with 3 crossbowmen

	static float Bonus(BoardEntity unit)
	{
		return unit.Properties.GetQTEAttackBoosts().OfType<PercentageQTEResult>().Single().Percentage;
	}

	/// <summary>The special button, then the description popup a first use shows, closed.</summary>
	void UseSpecial()
	{
		Assert.Contains("BattleGUI/UseSpecialButton", Run("screen"));
		string popup = Run("click UseSpecialButton\nscreen");
		Assert.Contains("UnlockedPopup/Header \"Special attack: " + LanguageManager.Instance.getValue(Current.Properties.Type.ToString()) + "\"", popup);
		Run("click UnlockedPopup/Close\nwait 0.2");
	}

	/// <summary>The crossbowmen's turn with a skeleton band in range; the bubbles popped or let fly.</summary>
	string ShootWithBubbles(bool pop)
	{
		System.IO.File.Delete(PrefsFile);   // a new game: the special's description shows again
		EnterFight(() => Place("EnemyUnit_01", 5, 4), level: Act1, hero: "Paladin", attackLevel: 1);
		// The hero's other two units have used theirs already.
		PlayerPrefs.SetInt("SpecialAttackUsed_Pesant", 1);
		PlayerPrefs.SetInt("SpecialAttackUsed_Templar", 1);
		BoardEntity crossbowmen = Unit("PlayerUnit_01");
		Assert.Same(crossbowmen, Current);
		UseSpecial();

		// The band in range is the target; the bubbles rise over it.
		Run("tapat EnemyUnit_01\nwait 1.2");
		Assert.NotNull(Host.Runner.FindActiveOrNull("QTE/BubbleQTE(Clone)"));
		if (pop)
		{
			PopBubbles();
		}
		else
		{
			// Every bubble spawned, then each flies off unpopped.
			Run("wait 2");
			RunUntilBubblesGone();
		}
		string shot = Run("frames 2\nscreen");
		Assert.Null(Host.Runner.FindActiveOrNull("QTE/BubbleQTE(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("SpecialAttackUsed_Crossbowman"));
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_Use_All_Special_Attacks_Cedric"));
		return shot;
	}

	/// <summary>Taps the QTE's five bubbles as they rise, a bubble every half second; the output.</summary>
	string PopBubbles()
	{
		var output = new System.Text.StringBuilder();
		for (int i = 0; i < 5; i++)
			output.Append(Run("tapat QTE/BubbleQTE(Clone)\nframes 13"));
		return output.ToString();
	}

	/// <summary>Runs frames until no QTE bubble is left (at most 5 seconds).</summary>
	void RunUntilBubblesGone()
	{
		for (int i = 0; i < 150 && Host.Runner.FindActiveOrNull("QTE/BubbleQTE(Clone)") != null; i++)
			Run("frames 1");
	}

	[Fact]
	public void CrossbowmenPopTheBubblesForABonusShotBubblesLetFlyGiveNone()
	{
		string shot = ShootWithBubbles(pop: true);
		BoardEntity crossbowmen = Unit("PlayerUnit_01");
		Assert.Contains("BattleGUI/Message \"Volley: 100% bonus to the shot!\"", shot);
		Assert.Equal(1f, Bonus(crossbowmen));

		// Used once: at the crossbowmen's next turn the button is not offered.
		RunUntilTurnOf("PlayerUnit_01", 30f);
		Assert.DoesNotContain("BattleGUI/UseSpecialButton", Run("screen"));

		string missed = ShootWithBubbles(pop: false);
		Assert.Contains("BattleGUI/Message \"Volley: 0% bonus to the shot!\"", missed);
		Assert.Equal(0f, Bonus(Unit("PlayerUnit_01")));
	}

	/// <summary>Runs frames until the QTE's circles are so (at most 5 seconds); the circles' scales.</summary>
	float[] WaitForCircles(System.Func<float[], bool> until)
	{
		for (int i = 0; i < 150; i++)
		{
			float[] scales = GameObject.Find("QTE").GetComponentsInChildren<Transform>()
				.Where(t => t.name == "TapCircleQTE(Clone)").Select(t => t.localScale.x).ToArray();
			if (scales.Length > 0 && until(scales))
				return scales;
			Run("frames 1");
		}
		Assert.Fail("the circles never came to the wanted size");
		return null;
	}

	/// <summary>The peasants' special on themselves: the player taps when the circle is at its centre size, or at its widest.</summary>
	BoardEntity CheerWithTheCircle(bool onTime)
	{
		System.IO.File.Delete(PrefsFile);
		// Peasants bought for the crossbowmen's army; they move after the crossbowmen.
		EnterFight(level: Act1, hero: "Paladin", attackLevel: 1, onMap: () => PlayerData.Instance.addUnit("Pesant", 5));
		BoardEntity peasants = BattleMaster.Instance.UnitsController.getPlayerUnits().Single(u => u.Properties.Type == BoardEntityType.Pesant);
		RunUntilTurnOf(peasants.name);
		UseSpecial();

		// The ally to spur on is asked for; the circle pulses over it.
		Run("tapat " + peasants.name);
		CircleQTESettings circle = SpecialsSettings.Instance.circleQTE;
		if (onTime)
			WaitForCircles(s => Mathf.Abs(s[0] - circle.CenterSize) < 0.2f * circle.SizeDelta);
		else
			WaitForCircles(s => Mathf.Abs(s[0] - circle.CenterSize) > 0.95f * circle.SizeDelta);
		string tapped = Run("tap 480 320\nscreen");
		Assert.Null(GameObject.Find("QTE"));
		Assert.Contains("BattleGUI/Message \"Peasant: spurred on, +" + (int)(Bonus(peasants) * 100f) + "% to the attack!\"", tapped);
		Assert.Equal(1, PlayerPrefs.GetInt("SpecialAttackUsed_Pesant"));
		return peasants;
	}

	[Fact]
	public void PeasantsTappedAtTheCircleCentreGetTheBonusATapAtItsEdgeAlmostNone()
	{
		Assert.True(Bonus(CheerWithTheCircle(onTime: true)) > 0.6f);
		Assert.True(Bonus(CheerWithTheCircle(onTime: false)) < 0.1f);
	}

	/// <summary>The ghosts' special: the player taps when the two circles are the same size, or far apart.</summary>
	BoardEntity StrikeWithTwoCircles(bool onTime)
	{
		System.IO.File.Delete(PrefsFile);
		EnterFight(hero: "Mage", attackLevel: 1);
		BoardEntity ghosts = Unit("PlayerUnit_02");
		Assert.Same(ghosts, Current);
		UseSpecial();

		if (onTime)
			WaitForCircles(s => s.Length == 2 && Mathf.Abs(s[0] - s[1]) < 0.6f);
		else
			WaitForCircles(s => s.Length == 2 && Mathf.Abs(s[0] - s[1]) > 5f);
		string tapped = Run("tap 480 320\nscreen");
		Assert.Null(GameObject.Find("QTE"));
		Assert.Contains("BattleGUI/Message \"Ghost: hidden to strike from the shadows, +" + (int)(Bonus(ghosts) * 100f) + "% to the strike!\"", tapped);
		Assert.Equal(1, PlayerPrefs.GetInt("SpecialAttackUsed_Ghost"));
		return ghosts;
	}

	[Fact]
	public void GhostsTappedWhenTheCirclesMatchGetTheBonusATapWhenFarApartLittle()
	{
		// Below the attack level the special is not offered.
		EnterFight(hero: "Mage", attackLevel: 0);
		Assert.DoesNotContain("BattleGUI/UseSpecialButton", Run("screen"));

		Assert.True(Bonus(StrikeWithTwoCircles(onTime: true)) > 0.85f);
		Assert.True(Bonus(StrikeWithTwoCircles(onTime: false)) < 0.5f);
	}

	/// <summary>
	/// A point of the GUI's connect-points QTE, where its anchor puts it on screen once shown, held
	/// two frames (a point shown this frame is placed on the next).
	/// </summary>
	static string PointOnScreen(int i)
	{
		UIAnchor anchor = GameGUIController.Instance.ConnectPoints.transform.Find(i.ToString()).GetComponent<UIAnchor>();
		string p = Num(Screen.width * (0.5f + anchor.relativeOffset.x)) + " " + Num(Screen.height * (0.5f + anchor.relativeOffset.y));
		return p + " " + p;
	}

	/// <summary>The death angels' special: one drag through the first `points` points in order.</summary>
	BoardEntity TerrifyWithPoints(int points)
	{
		System.IO.File.Delete(PrefsFile);
		EnterFight(hero: "Mage", attackLevel: 2, onMap: () => PlayerData.Instance.addUnit("DeathAngel", 2));
		BoardEntity angels = BattleMaster.Instance.UnitsController.getPlayerUnits().Single(u => u.Properties.Type == BoardEntityType.DeathAngel);
		RunUntilTurnOf(angels.name);
		UseSpecial();

		// The points appear on the GUI, the first at once.
		string shown = Run("frames 2\nscreen");
		Assert.Contains("ConnectPoints/1/Point ConnectPoint", shown);
		Assert.Contains("BattleGUI/Message \"Connect the points!\"", shown);
		Run("draw " + string.Join(" ", Enumerable.Range(1, points).Select(PointOnScreen)) + "\nframes 2");
		Assert.False(GameGUIController.Instance.ConnectPoints.activeSelf);
		return angels;
	}

	[Fact]
	public void DeathAngelsConnectingThePointsPanicAFoeTooFewConnectedDoNothing()
	{
		BoardEntity angels = TerrifyWithPoints(6);
		Assert.Equal(1, PlayerPrefs.GetInt("SpecialAttackUsed_DeathAngel"));

		// Six points: the foe to terrify is asked for; 6 of 5 points, 2 turns at most, less for a
		// band of 4: one turn.
		BoardEntity foe = Unit("EnemyUnit_01");
		string panic = Run("tapat EnemyUnit_01\nscreen");
		Assert.Contains("BattleGUI/Message \"Skeleton: in panic for 1 turns!\"", panic);
		Assert.True(foe.Properties.IsUnderPanic());

		angels = TerrifyWithPoints(2);
		Run("wait 1.5");
		Assert.NotSame(angels, Current);
		Assert.False(Unit("EnemyUnit_01").Properties.IsUnderPanic());
		Assert.False(PlayerPrefs.HasKey("SpecialAttackUsed_DeathAngel"));
	}

	/// <summary>The skeletons' special begun, its symbol about to show; the player's unit count before it.</summary>
	int BeginScrape()
	{
		EnterFight(hero: "Mage", attackLevel: 1);
		RunUntilTurnOf("PlayerUnit_01");
		int units = Units.getPlayerUnits().Count;
		UseSpecial();
		Run("frames 2");
		return units;
	}

	[Fact]
	public void SkeletonsScrapingTheSymbolOffRaiseANewBand()
	{
		// The symbol shows on the GUI's helper texture; strokes across it erase it.
		int units = BeginScrape();
		GameObject helper = GameGUIController.Instance.HelperTexture;
		Assert.True(helper.activeInHierarchy);
		Texture2D symbol = (Texture2D)helper.GetComponentInChildren<UITexture>().mainTexture;
		Vector3 top = Host.Runner.ScreenPointOf(helper.transform.Find("PivotTop").gameObject);
		Vector3 bottom = Host.Runner.ScreenPointOf(helper.transform.Find("PivotBottom").gameObject);
		System.Func<float, float, string> at = (tx, ty) =>
			Num(top.x + tx / symbol.width * (bottom.x - top.x)) + " " + Num(bottom.y + ty / symbol.height * (top.y - bottom.y));
		string stroke = string.Join(" ", Enumerable.Range(0, 6).Select(k => at(10.5f + 2f * k, symbol.height / 2f + 0.5f)));
		string scraped = Run("draw " + stroke + "\nscreen");

		Assert.False(helper.activeInHierarchy);
		Assert.Equal(0, symbol.GetPixels().Count(c => c.a > 0));
		Assert.Contains("BattleGUI/Message \"Skeleton scrapes a deadly symbol!\"", scraped);
		Assert.Equal(units + 1, BattleMaster.Instance.UnitsController.getPlayerUnits().Count);
		BoardEntity risen = BattleMaster.Instance.UnitsController.getPlayerUnits().Last();
		Assert.Equal(BoardEntityType.Undead, risen.Properties.Type);
		Assert.Equal(2, risen.Properties.getCurrentStackedUnits());   // 40% of the 6 skeletons
		Assert.Equal(1, PlayerPrefs.GetInt("SpecialAttackUsed_Undead"));
	}

	[Fact]
	public void SkeletonsStoppedMidScrapeRaiseNothing()
	{
		int units = BeginScrape();
		Assert.True(GameGUIController.Instance.HelperTexture.activeInHierarchy);

		// Skip while the symbol is still there ends the scrape as failed.
		Run("click SkipButton\nframes 2");
		Assert.False(GameGUIController.Instance.HelperTexture.activeInHierarchy);
		Assert.Equal(units, BattleMaster.Instance.UnitsController.getPlayerUnits().Count);
	}

	/// <summary>The elf crossbowmen's volley on the area around (13,3), holding both skeleton bands; its bubbles popped or let fly.</summary>
	string VolleyWithAreaBubbles(bool pop)
	{
		System.IO.File.Delete(PrefsFile);
		EnterFight(level: "Level_11_Act3_chapter_1", hero: "Elf", attackLevel: 1);
		RunUntilTurnOf("PlayerUnit_01");
		Assert.Equal(BoardEntityType.ElfCrossbowman, Current.Properties.Type);
		UseSpecial();

		// The centre tile is asked for; the bubbles rise over the area.
		TapCell(13, 3);
		Run("wait 1.2");
		Assert.NotNull(Host.Runner.FindActiveOrNull("QTE/BubbleQTE(Clone)"));
		var output = new System.Text.StringBuilder();
		if (pop)
			output.Append(PopBubbles());
		else
			Run("wait 2");
		RunUntilBubblesGone();
		output.Append(Run("frames 2\nscreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("SpecialAttackUsed_ElfCrossbowman"));
		output.Append(Run("wait 2"));
		return output.ToString();
	}

	[Fact]
	public void ElfCrossbowmenPoppingTheAreaBubblesShootAnArrowABubbleBubblesLetFlyShootNone()
	{
		string volley = VolleyWithAreaBubbles(pop: true);
		Assert.Contains("BattleGUI/Message \"Piercing shot: 5 arrows!\"", volley);
		Assert.Contains("EnemyUnit_01 hit with", volley);
		Assert.Contains("EnemyUnit_02 hit with", volley);

		string missed = VolleyWithAreaBubbles(pop: false);
		Assert.Contains("BattleGUI/Message \"Piercing shot: 0 arrows!\"", missed);
		Assert.DoesNotContain(" hit with", missed);
	}
}
