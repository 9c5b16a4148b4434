using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The hero walks to the villager and talks with clicks; the gold condition takes its
/// branch, the reward's outcomes apply, and the save is written. (The condition rules themselves are
/// in DialogueConditionRulesTest.)
/// </summary>
public class DialogueTest : HostTest
{
	const string Level = "Level_05_Act1_chapter_1";

	static string Text(string key)
	{
		return "\"" + LanguageManager.Instance.getValue(GameData.DialogueFile + "_" + key) + "\"";
	}

	/// <summary>Walks into the villager, reads the greeting, takes the first choice ("I will help you").</summary>
	string TalkAndHelp()
	{
		return Run("tapat " + WorldDialogue.TriggerName + "\nwait 3\nscreen\nclick Next\nwait 0.5\nscreen\nclick Choice1\nwait 0.5\nscreen");
	}

	[Fact]
	public void TheVillagerRewardsTheHeroOnlyWithEnoughGold()
	{
		Start(Level);
		Run("wait 3");
		GameObject bridge = Engine.AllGameObjects.First(go => go.name == GameData.DialogueActivatedObject);
		Assert.False(bridge.activeSelf);

		// Without enough gold: greeting, the request with its two choices, then the "poor" branch.
		SetGold(GameData.DialogueGoldNeeded - 1);
		string poor = TalkAndHelp();
		Assert.Contains("state DIALOGUE", poor);
		Assert.Contains("Dialogue begin", poor);
		Assert.Contains(Text("Greeting"), poor);
		Assert.Contains("DialoguesGUI/LeftName/Label \"" + LanguageManager.Instance.getValue(GameData.DialogueSpeakers[0]) + "\"", poor);
		Assert.Contains(Text("Request_0"), poor);
		Assert.Contains(Text("Request_1"), poor);
		Assert.Contains(Text("Poor"), poor);
		Assert.DoesNotContain(Text("Thanks"), poor);
		Transform dialogueView = CameraManager.Instance.DialogueCamera.transform;
		Assert.Equal(dialogueView.position, CameraManager.Instance.MainCamera.transform.position);
		string end = Run("click Next\nwait 1\nscreen");
		Assert.Contains("Dialogue end", end);
		Assert.Contains("state WORLD_MAP", end);
		Assert.NotEqual(dialogueView.position, CameraManager.Instance.MainCamera.transform.position);
		Assert.DoesNotContain(GameData.DialogueRewardCard, PlayerData.Instance.PlayerCardsNames);
		Assert.False(bridge.activeSelf);

		// With enough gold: the thanks, then the reward: the card (and its popup), Cedric, the
		// bridge, and the fight popup once the dialogue is over.
		SetGold(GameData.DialogueGoldNeeded);
		string rich = TalkAndHelp();
		Assert.Contains(Text("Thanks"), rich);
		string reward = Run("click Next\nwait 1\nscreen");
		Assert.Contains("Dialogue end", reward);
		Assert.Contains(GameData.DialogueRewardCard, PlayerData.Instance.PlayerCardsNames);
		Assert.Contains(LanguageManager.Instance.getValue("Card_Name_" + GameData.DialogueRewardCard), reward);
		Assert.NotNull(Object.FindObjectOfType<FollowingCharacterAttribute>());
		Assert.True(bridge.activeSelf);
		Assert.Contains("state FIGHT_POPUP", reward);
		Assert.Contains(LanguageManager.Instance.getValue("BattlePopup_Retreat"), reward);
		// The villager does not start again while the fight popup is open.
		GameMaster.Instance.Player.transform.position = GameData.DialogueTriggerPosition;
		string popupOpen = Run("wait 1\nscreen");
		Assert.DoesNotContain("Dialogue begin", popupOpen);
		Assert.Contains("state FIGHT_POPUP", popupOpen);
		Assert.Contains("state WORLD_MAP", Run("click RetreatButton\nwait 1\nscreen"));

		// The end of the dialogue saved the profile with the card.
		Assert.Matches("PlayerCards_\\d+\\s+" + GameData.DialogueRewardCard, File.ReadAllText(PrefsFile));
	}

	[Fact]
	public void ARequestWithOneChoiceShowsThatChoiceAloneAndGoesOn()
	{
		int[] choices = GameData.DialogueLines[1].Choices;
		GameData.DialogueLines[1].Choices = new[] { 2 };
		try
		{
			Start(Level);
			Run("wait 3");
			string talk = TalkAndHelp();
			Assert.DoesNotContain("Exception", talk);
			Assert.Contains(Text("Request_0"), talk);
			Assert.DoesNotContain(Text("Request_1"), talk);
			Assert.Contains(Text("Thanks"), talk);
		}
		finally
		{
			GameData.DialogueLines[1].Choices = choices;
		}
	}
}
