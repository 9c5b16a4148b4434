using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 15: a unit's special attack with its QTE minigame, in a campaign fight, one kind a test:
/// the special button is offered once the hero's attack level allows it (a first use shows its
/// description popup), the selections it needs are asked in turn, the QTE's objects appear, the
/// player's taps and drags are judged and the result becomes the unit's bonus or effect; a missed
/// QTE gives the weaker result; the special is used once and SpecialAttackAchievements records it.
/// </summary>
public class SpecialAttackTest : CampaignFightTest
{
	const string Act1 = "Level_05_Act1_chapter_1";   // the paladin with 3 crossbowmen
	const string Prologue = "Level_04_Prologue";      // the paladin with 5 peasants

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
		BoardEntity crossbowmen = Unit("PlayerUnit_01");
		Assert.Same(crossbowmen, Current);
		UseSpecial();

		// The band in range is the target; the bubbles rise over it.
		Run("tapat EnemyUnit_01\nwait 1.2");
		Assert.NotNull(Host.Runner.FindActiveOrNull("QTE/BubbleQTE(Clone)"));
		if (pop)
		{
			for (int i = 0; i < 5; i++)
				Run("tapat QTE/BubbleQTE(Clone)\nframes 13");   // a bubble every half second
		}
		else
		{
			// Every bubble spawned, then each flies off unpopped.
			Run("wait 2");
			for (int i = 0; i < 150 && Host.Runner.FindActiveOrNull("QTE/BubbleQTE(Clone)") != null; i++)
				Run("frames 1");
		}
		string shot = Run("frames 2\nscreen");
		Assert.Null(Host.Runner.FindActiveOrNull("QTE/BubbleQTE(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("SpecialAttackUsed_Crossbowman"));
		return shot;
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
		EnterFight(level: Prologue, hero: "Paladin", attackLevel: 1);
		BoardEntity peasants = Unit("PlayerUnit_01");
		Assert.Same(peasants, Current);
		UseSpecial();

		// The ally to spur on is asked for; the circle pulses over it.
		System.Console.WriteLine(Run("wait 1.1\ntapat PlayerUnit_01\nscreen"));
		System.Console.WriteLine("req " + BattleMaster.Instance.BattleFSM.isUnitSelectionRequired() + " special " + Current.IsUsingSpecial() + " wait " + Host.Fields.Get(Current.Special, "waitForAlly") + " allies " + string.Join(",", ((System.Collections.Generic.List<BoardEntity>)Host.Fields.Get(Current.Special, "allies")).Select(a => a.name)));
		System.Console.WriteLine("paused " + GameMaster.Instance.IsPaused + " delay " + Host.Fields.Get(BoardInputController.Instance, "inputDelay") + " hovered " + string.Join(",", Engine.AllGameObjects.Where(g => g.activeInHierarchy && g.GetComponent<Collider>() != null && g.layer == 5).Select(g => Host.Runner.PathOf(g))));
		RaycastHit hit; Physics.Raycast(CameraManager.Instance.MainCamera.ScreenPointToRay(new Vector3(144.1f, 345.8f, 0)), out hit, 100, 1 << 10);
		System.Console.WriteLine("hit " + (hit.collider == null ? "-" : Host.Runner.PathOf(hit.collider.gameObject)));
		CircleQTESettings circle = SpecialsSettings.Instance.circleQTE;
		if (onTime)
			WaitForCircles(s => Mathf.Abs(s[0] - circle.CenterSize) < 0.2f * circle.SizeDelta);
		else
			WaitForCircles(s => Mathf.Abs(s[0] - circle.CenterSize) > 0.95f * circle.SizeDelta);
		string tapped = Run("tap 480 320\nscreen");
		Assert.Null(GameObject.Find("QTE"));
		Assert.Contains("BattleGUI/Message \"Pesant: spurred on, +" + (int)(Bonus(peasants) * 100f) + "% to the attack!\"", tapped);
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
}
