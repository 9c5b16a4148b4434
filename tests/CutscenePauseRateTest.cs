/*
 * Tests map cutscenes, cutscene-only scenes, pause, the rate-app popup and the expansion-data
 * gate. Each test sends text commands (tapat, wait, click, key, frames, screen) to the host's
 * runner, then checks the returned screen dump together with live objects such as GameMaster,
 * CameraManager and the units. WalkUntil advances single frames until the hero is stopped by a
 * trigger, so a test's first check lands at a known point in the cutscene. The fight tests get
 * their board from the base class through EnterFight and the static AllUnits property. The gate
 * test changes a process environment variable and creates a temp folder, and it restores both in
 * its finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Map cutscenes and quest progress, the cutscene-only scenes, pause, the rate-app popup
/// and the expansion-data gate, driven through the host's runner.
/// </summary>
public class CutscenePauseRateTest : CampaignFightTest
{
	/// <summary>A tap on the map object walks the hero there; runs frames until `arrived` holds (at most 10 s).</summary>
	void WalkUntil(string name, Func<bool> arrived)
	{
		Run("tapat " + name);
		// The condition is checked before each frame, so a condition that already holds costs no
		// frames. The final assert repeats the check and reports the hero's position if it failed.
		for (int i = 0; i < 300 && !arrived(); i++)
			Run("frames 1");
		Assert.True(arrived(), "the hero did not reach " + name + " (at " + GameMaster.Instance.Player.transform.position + ")");
	}

	/// <summary>
	/// This label appears in a screen dump only while the HUD is shown. Cutscenes hide it, so its
	/// absence marks cinematic mode in the dump.
	/// </summary>
	const string HudLabel = "GameGUI/HUD/CharacterCardButton/Label";

	[Fact]
	public void ACutsceneTriggerPlaysItsCutsceneThenRevealsTheQuestStepAndShowsItsPopup()
	{
		Start("Level_05_Act1_chapter_1");
		Run("wait 2");
		GameObject blocker = GameObject.Find("CutsceneBlocker");
		Assert.True(blocker.activeSelf);
		WorldEntity actor = GameObject.Find("Actor").GetComponent<WorldEntity>();
		// Arrival is judged by the hero's movement being turned off, which the trigger does as the
		// cutscene starts. Position alone would not prove the cutscene began.
		WalkUntil("CutsceneTrigger", () => !GameMaster.Instance.Player.IsMovementEnabled());

		// Half a second in, the cutscene is running: the HUD is gone, the hero is frozen and the
		// main camera is off.
		string during = Run("wait 0.5\nscreen");
		Assert.DoesNotContain(HudLabel, during);
		Assert.True(GameMaster.Instance.CinematicConroller.IsInCinematicMode);
		Assert.False(GameMaster.Instance.Player.IsMovementEnabled());
		Assert.False(CameraManager.Instance.MainCamera.enabled);
		// The timeline's StartRun: the actor runs on the spot.
		Assert.False(actor.IsMovementEnabled());

		// Two more seconds take the cutscene past its end, and every flag set at its start must be
		// undone.
		string after = Run("wait 2\nscreen");
		Assert.Contains(HudLabel, after);
		Assert.False(GameMaster.Instance.CinematicConroller.IsInCinematicMode);
		Assert.True(GameMaster.Instance.Player.IsMovementEnabled());
		Assert.True(CameraManager.Instance.MainCamera.enabled);
		Assert.True(actor.IsMovementEnabled());
		GameObject step = Host.Runner.FindActive("QuestStep0");
		// The revealed quest step is placed on the hero's position, and only the first step is
		// revealed.
		Assert.Equal(GameMaster.Instance.Player.transform.position, step.transform.position);
		Assert.Null(Host.Runner.FindActiveOrNull("QuestStep1"));
		Assert.False(blocker.activeSelf);
		// The step's popup is shown in the same frame that ends the cutscene.
		Assert.Contains("GameGUI/UnlockedPopup/Header \"You found 25 gold.\"", after);

		string closed = Run("click UnlockedPopup/Close\nscreen");
		Assert.DoesNotContain("GameGUI/UnlockedPopup/", closed);
	}

	[Fact]
	public void ALevelLoaderWithACutscenePlaysItThenLoadsTheNextChapter()
	{
		Start("Level_05_Act1_chapter_1");
		Run("wait 2");
		WalkUntil("CutsceneLevelLoaderTrigger", () => !GameMaster.Instance.Player.IsMovementEnabled());
		// Both checks happen before the load, while the cutscene is still playing in the first
		// chapter.
		string during = Run("wait 0.5\nscreen");
		Assert.Contains("scene Level_05_Act1_chapter_1", during);
		Assert.True(GameMaster.Instance.CinematicConroller.IsInCinematicMode);
		// The two dumps catch the scene loader first and the next chapter after it.
		string after = Run("wait 1\nscreen\nwait 6\nscreen");
		Assert.Contains("scene Level_03_SceneLoader", after);
		Assert.Contains("scene Level_06_Act1_chapter_2", after);
		Assert.NotNull(GameObject.Find("Player"));
	}

	[Fact]
	public void ACutsceneBeforeAFightOpensTheFightWhenItEnds()
	{
		Start("Level_08_Act2_chapter_1");
		Run("wait 1");
		WalkUntil("FightCutsceneTrigger", () => !GameMaster.Instance.Player.IsMovementEnabled());
		string during = Run("wait 0.5\nscreen");
		Assert.True(GameMaster.Instance.CinematicConroller.IsInCinematicMode);
		// The battle popup waits for the cutscene to end.
		Assert.DoesNotContain("BattlePopup/", during);

		// The popup without a retreat (CutscenePlayer.Stop shows it so), then the fight.
		string popup = Run("wait 1.5\nscreen");
		Assert.False(GameMaster.Instance.CinematicConroller.IsInCinematicMode);
		Assert.Contains("BattlePopup/Mage/Portrait Portrait_EnemyMage", popup);
		Assert.Contains("BattlePopup/AttackButton", popup);
		Assert.DoesNotContain("RetreatButton", popup);

		string fight = Run("click AttackButton\nwait 4\nscreen");
		Assert.Contains("state FIGHT", fight);
		Assert.NotEmpty(AllUnits);
		Assert.Contains("BattleGUI/PauseButton", fight);
	}

	[Fact]
	public void TheCutsceneScenesMoveOn()
	{
		// act2 leads to the first chapter of act 2, with its hero.
		Start("act2");
		// The first dump, after 4.5 s, shows the scene loader. The second, six seconds later,
		// shows the chapter that the loader brought in.
		string act2 = Run("wait 4.5\nscreen\nwait 6\nscreen");
		Assert.Contains("scene Level_03_SceneLoader", act2);
		Assert.Contains("scene Level_08_Act2_chapter_1", act2);
		Assert.Equal(PlayerCharacterType.Mage, PlayerData.Instance.Stats.CurrentCharacter);

		// An outro leads to the credits, the credits to the main menu.
		Restart("Outr_wake_up");
		// The two dumps are taken ten and twenty-one seconds in: the first shows the credits scene
		// with its title, the second the main menu.
		string outro = Run("wait 10\nscreen\nwait 11\nscreen");
		Assert.Contains("scene End_Credits", outro);
		Assert.Contains("label UI Root/Camera/Anchor/Panel/Title \"Credits\"", outro);
		Assert.Contains("scene Level_02_MainMenu", outro);
	}

	[Fact]
	public void TheHudPausesTheWorldAndClosingTheCardResumesIt()
	{
		Start("Level_05_Act1_chapter_1");
		Run("wait 2");
		WorldEntity actor = GameObject.Find("Actor").GetComponent<WorldEntity>();
		Assert.True(actor.IsMovementEnabled());

		// Opening the card pauses the game, which freezes world entities as well as the hero.
		Run("click CharacterCardButton");
		Assert.True(GameMaster.Instance.IsPaused);
		Assert.False(actor.IsMovementEnabled());

		Run("click CloseCharacterCard\nwait 1");
		Assert.False(GameMaster.Instance.IsPaused);
		Assert.True(actor.IsMovementEnabled());
	}

	/// <summary>
	/// The property queries the units again on each read, so every check sees the board as it is at
	/// that moment.
	/// </summary>
	static List<BoardEntity> AllUnits
	{
		get { return Units.getAllUnits(); }
	}

	[Fact]
	public void ThePauseButtonOrEscapeFreezesTheBoardUntilResumeAndTheMainMenuLeavesTheFight()
	{
		EnterFight();
		Assert.Equal(GameMaster.GameState.FIGHT, GameMaster.Instance.GetGameState());
		Assert.NotEmpty(AllUnits);
		Assert.All(AllUnits, u => Assert.True(u.IsMovementEnabled()));

		// The pause GUI replaces the battle GUI, and every unit on the board is frozen.
		string paused = Run("click PauseButton\nscreen");
		Assert.True(GameMaster.Instance.IsPaused);
		Assert.All(AllUnits, u => Assert.False(u.IsMovementEnabled()));
		Assert.Contains("GameGUI/PauseGUI/Resume", paused);
		Assert.DoesNotContain("GameGUI/BattleGUI/", paused);

		string resumed = Run("click Resume\nscreen");
		Assert.False(GameMaster.Instance.IsPaused);
		Assert.All(AllUnits, u => Assert.True(u.IsMovementEnabled()));
		Assert.DoesNotContain("GameGUI/PauseGUI/", resumed);
		Assert.Contains("GameGUI/BattleGUI/PauseButton", resumed);

		// One frame is run after the key press so the press is handled before the dump.
		string escaped = Run("key Escape\nframes 1\nscreen");
		Assert.True(GameMaster.Instance.IsPaused);
		Assert.All(AllUnits, u => Assert.False(u.IsMovementEnabled()));
		Assert.Contains("GameGUI/PauseGUI/Resume", escaped);

		// The main menu button leaves the fight straight from the pause GUI; no resume is needed
		// first.
		string menu = Run("click MainMenu\nwait 8\nscreen");
		Assert.Contains("scene Level_02_MainMenu", menu);
	}

	[Fact]
	public void TheRateAppTriggerAsksUntilThePlayerRates()
	{
		Start("Level_05_Act1_chapter_1");
		Run("wait 2");
		// The popup appears only after the wait that follows the tap.
		string asked = Run("tapat RateAppTrigger\nwait 3.5\nscreen");
		Assert.Contains("GameGUI/RateApp/Question \"Do you like the game? Rate it!\"", asked);

		string later = Run("click Later\nscreen");
		Assert.DoesNotContain("GameGUI/RateApp/", later);

		// The hero walks back to StartPoint and then onto the trigger again, so the trigger fires
		// a second time. Rate opens the store page and records the acceptance in PlayerPrefs.
		string again = Run("tapat StartPoint\nwait 3.5\ntapat RateAppTrigger\nwait 3.5\nclick Rate\nscreen");
		Assert.Contains("OpenURL: " + Host.GameData.StoreUrl, again);
		Assert.Equal(1, PlayerPrefs.GetInt(RateAppController.RATE_APP_ACCEPTED));

		// Once the acceptance is stored, walking onto the trigger again shows no popup.
		string rated = Run("tapat StartPoint\nwait 3.5\ntapat RateAppTrigger\nwait 3.5\nscreen");
		Assert.DoesNotContain("GameGUI/RateApp/", rated);
	}

	[Fact]
	public void TheExpansionDataGateWaitsForTheMainObbThenLoadsTheNextScene()
	{
		// A unique folder name per run keeps runs from seeing each other's files.
		string folder = Path.Combine(Path.GetTempPath(), "obb-" + Guid.NewGuid().ToString("N"));
		// The earlier value is kept so the finally block can put it back.
		string before = Environment.GetEnvironmentVariable(GooglePlayDownloader.PathVariable);
		try
		{
			// With no path set, the gate reports missing external storage instead of downloading.
			Environment.SetEnvironmentVariable(GooglePlayDownloader.PathVariable, null);
			Start(Host.PreloaderScene.ExpansionGateScene);
			string noStorage = Run("wait 1\nscreen");
			Assert.Contains("text ObbDownloader/InfoLabel \"External storage is not available. Please check if SD card is present and try again.\"", noStorage);

			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable(GooglePlayDownloader.PathVariable, folder);
			// The restart's own output is joined with the later output, so the fetch at start-up
			// is counted too.
			string downloading = Restart(Host.PreloaderScene.ExpansionGateScene) + Run("wait 3\nscreen\nwait 10");
			Assert.Contains("text ObbDownloader/InfoLabel \"Downloading", downloading);
			// Fetched at the start and again about every 11 s.
			Assert.Equal(2, downloading.Split("GooglePlayDownloader.FetchOBB").Length - 1);

			// An empty file with the main expansion name is enough: the gate reacts to the file
			// being there.
			File.WriteAllText(Path.Combine(folder, "main.1.com.weldedex.game.obb"), "");
			// The next scene in the build order is the preloader, which plays the movie and loads the menu.
			string loaded = Run("wait 2\nscreen");
			Assert.Contains("PlayFullScreenMovie:", loaded);
			Assert.Contains("scene Level_02_MainMenu", loaded);
			// The gate, the first scene, gave the sound services: the hand-over reaches a started SoundController.
			Assert.DoesNotContain("Exception", downloading + loaded);
		}
		finally
		{
			// This cleanup runs whether or not the asserts passed, so later tests see the original
			// variable and no leftover folder.
			Environment.SetEnvironmentVariable(GooglePlayDownloader.PathVariable, before);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}
	}
}
