using UnityEngine;
using Xunit;

/// <summary>
/// New game, continue, level loading, hero spawn, restart and level progression, quit
/// and the menu's links, driven through the host's runner.
/// </summary>
public class CampaignFlowTest : HostTest
{
	[Fact]
	public void NewGameWipesTheSaveKeepsSettingsLoadsThroughTheLoaderAndSpawnsTheHero()
	{
		Start();
		Run("wait 1");
		// The first run's stored defaults.
		Assert.Equal(1, PlayerPrefs.GetInt("FirstExecution"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("KEY_MUSIC_VOLUME"), 3);
		Run("slide MusicSlider 0.3\ncheck FreeCamera false");
		// An earlier game's save.
		PlayerPrefs.SetString("SpawnLevel", "Level_06_Act1_chapter_2");
		PlayerPrefs.SetInt("Paladin_Player_Gold", 999);

		string loading = Run("click NewGame\nwait 3\nscreen");
		Assert.Contains("scene Level_03_SceneLoader", loading);
		Assert.Matches("text SceneLoader/LoadingText \"Loading [1-9][0-9]? %.\"", loading);
		Assert.InRange(Object.FindObjectOfType<UIFilledSprite>().fillAmount, 0.01f, 0.99f);

		// The loader, the Intro (no campaign save any more) and the loader again, then the prologue.
		string level = Run("wait 14\nscreen");
		Assert.Contains("scene Level_04_Prologue", level);
		Assert.Contains("state WORLD_MAP", level);
		GameObject player = GameObject.Find("Player");
		Assert.NotNull(player);
		Assert.Equal(GameObject.Find("StartPoint").transform.position, player.transform.position);
		Assert.Equal(PlayerCharacterType.Paladin, PlayerData.Instance.Stats.CurrentCharacter);
		Assert.Equal(50, PlayerPrefs.GetInt("Paladin_Player_Gold"));
		Assert.Equal("Templar", PlayerPrefs.GetString("Paladin_PlayerUnits_Unit_01"));
		Assert.Equal(2, PlayerPrefs.GetInt("Paladin_PlayerUnits_UnitStacked_01"));
		Assert.Equal("Fireball", PlayerPrefs.GetString("Paladin_PlayerSpells_Spell_01"));
		Assert.Equal("Level_04_Prologue", PlayerPrefs.GetString("SpawnLevel"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("KEY_MUSIC_VOLUME"), 3);
		Assert.Equal(0, PlayerPrefs.GetInt("USE_FREE_CAMERA"));
		// The settings and the kept GameMaster exist once after the loads.
		Assert.Single(Object.FindObjectsOfType<UnitSettings>());
		Assert.Single(Object.FindObjectsOfType<GameMaster>());
		// The prologue has no Ann.
		Assert.Null(GameObject.Find("Anna(Clone)"));
	}

	[Fact]
	public void ContinueAfterARestartOfTheHostLoadsTheSavedLevelWithTheSavedProfile()
	{
		Start("Level_04_Prologue");
		Run("wait 2");
		Assert.Equal(50, PlayerPrefs.GetInt("Paladin_Player_Gold"));

		Restart();
		string output = Run("wait 1\nclick Continue\nwait 7\nscreen");
		Assert.Contains("scene Level_04_Prologue", output);
		Assert.Contains("state WORLD_MAP", output);
		Assert.NotNull(GameObject.Find("Player"));
		// The saved profile, not the level's start data given again.
		Assert.Equal(50, PlayerData.Instance.Stats.Gold);
		Assert.Equal(1, PlayerData.Instance.TotalUnits);
		Assert.Equal(2, PlayerData.Instance.Units[0].StackedUnits);
	}

	[Fact]
	public void ContinueWithASavedLevelOutsideTheCampaignPlaysTheIntro()
	{
		Start();
		Run("wait 1");
		PlayerPrefs.SetString("SpawnLevel", "TestScene_Multiplayer");
		string output = Run("click Continue\nwait 6\nscreen");
		Assert.Contains("scene Intro", output);
		Assert.Contains("state INTRO", output);
	}

	[Fact]
	public void RestartFromTheFightsPauseGuiBringsBackTheLevelStartProfile()
	{
		Start("Level_08_Act2_chapter_1");
		Run("wait 1");
		int startGold = PlayerData.Instance.Stats.Gold;
		// Gold got during the level (as a chest or a fight would give it), saved.
		PlayerData.Instance.addGold(100);
		PlayerData.Instance.saveData();
		Assert.Equal(startGold + 100, PlayerPrefs.GetInt("Mage_Player_Gold"));
		// Into the fight (as BattleTest enters it), then its pause button.
		WalkIntoFight();
		Run("wait 1\nclick AttackButton\nwait 4\nclick PauseButton");

		string output = Run("click RestartLevel\nwait 7\nscreen");
		Assert.Contains("scene Level_08_Act2_chapter_1", output);
		Assert.Contains("state WORLD_MAP", output);
		Assert.Equal(startGold, PlayerPrefs.GetInt("Mage_Player_Gold"));
		Assert.Equal(startGold, PlayerData.Instance.Stats.Gold);
		// The hero walks again.
		Vector3 from = GameMaster.Instance.Player.transform.position;
		Run("tapat WalkSpot\nwait 1");
		Assert.NotEqual(from, GameMaster.Instance.Player.transform.position);
	}

	[Fact]
	public void TheLevelLoaderTriggerLoadsTheNextChapterWithItsStartDataAndAnn()
	{
		Start("Level_04_Prologue");
		// The walk tutorial done, so a tap walks the hero.
		PlayerPrefs.SetInt("WalkTutorialPassed", 1);
		Run("wait 2");
		// Cedric joins (as CharacterFollowingPlayerOutcome makes him) and keeps following in the next level.
		FollowingCharacterFactory.Instance.CreateCedric();
		string output = Run("tapat LevelLoaderTrigger\nwait 11\nscreen");
		Assert.Contains("scene Level_05_Act1_chapter_1", output);
		Assert.NotNull(GameObject.Find("Cedric(Clone)"));
		Assert.Contains("state WORLD_MAP", output);
		// The prologue's 50 gold and 5 peasants, and chapter 1's 100 gold and 3 crossbowmen.
		Assert.Equal(150, PlayerData.Instance.Stats.Gold);
		Assert.Equal(2, PlayerData.Instance.TotalUnits);
		Assert.NotNull(GameObject.Find("Player"));
		Assert.NotNull(GameObject.Find("Anna(Clone)"));
	}

	[Fact]
	public void LoadingAct2AndAct3ReportsTheirAchievements()
	{
		Start("Level_07_Act1_chapter_3");
		Run("wait 2");
		string act2 = Run("tapat LevelLoaderTrigger\nwait 10\nscreen");
		Assert.Contains("Social.ReportProgress com.weldedex.achievement.Finnish_Act_One", act2);
		Assert.Contains("scene act2", act2);

		Restart("Level_10_Act2_chapter_3");
		Run("wait 2");
		string act3 = Run("tapat LevelLoaderTrigger\nwait 10\nscreen");
		Assert.Contains("Social.ReportProgress com.weldedex.achievement.Finnish_Act_Two", act3);
		Assert.Contains("scene act3", act3);
	}

	[Fact]
	public void TheOutroRemovesTheSavedGameButKeepsTheVolumes()
	{
		Start("Level_12_Act3_chapter_3");
		Run("wait 2");
		PlayerPrefs.SetFloat("KEY_MUSIC_VOLUME", 0.2f);
		GameAudioSettings.Instance.Music.Volume = 0.2f;
		string output = Run("tapat LevelLoaderTrigger\nwait 20\nscreen");
		Assert.Contains("scene End_Credits", output);
		Assert.False(PlayerPrefs.HasKey("SpawnLevel"));
		Assert.False(PlayerPrefs.HasKey("Elf_Player_Gold"));
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("KEY_MUSIC_VOLUME"), 3);
	}

	[Fact]
	public void TheMenuOpensTheFacebookAndNewsPagesAndQuits()
	{
		Start();
		string output = Run("wait 1\nclick Facebook\nclick News\nclick Quit\nwait 1");
		Assert.Contains("OpenURL: http://www.facebook.com/", output);
		Assert.Contains("OpenURL: http://weldedex.example", output);
		Assert.Contains("(the game called Application.Quit)", output);
	}
}
