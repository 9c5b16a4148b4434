// From the main menu: the music and sound sliders with the menu's playlist, the
// quality button, the language flags and the free-camera checkbox.
using Host;
using UnityEngine;
using Xunit;

public class SettingsTest : HostTest
{
	[Fact]
	public void SlidersSetTheVolumesEverywhereAndANewStartShowsThem()
	{
		Start();
		string output = Run("wait 2\nslide MusicSlider 0.8\nslide SoundSlider 0.3");
		Assert.Contains("PlaylistController.ChangePlaylist " + GameData.MenuPlaylist, output);
		Assert.Equal(0.8f, MasterAudio.PlaylistMasterVolume, 3);
		Assert.Equal(0.3f, MasterAudio.MasterVolumeLevel, 3);
		Assert.Equal(0.3f, NGUITools.soundVolume, 3);
		foreach (AudioSource source in GameObject.Find("SoundController").GetComponentsInChildren<AudioSource>())
			Assert.Equal(source.name.Contains("Music") ? 0.8f : 0.3f, source.volume, 3);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat(GameAudioSettings.MUSIC_VOLUME_KEY), 3);

		Restart();
		Run("wait 2");
		Assert.Equal(0.8f, Runner.FindActive("MusicSlider").GetComponent<UISlider>().sliderValue, 3);
		Assert.Equal(0.3f, Runner.FindActive("SoundSlider").GetComponent<UISlider>().sliderValue, 3);
	}

	[Fact]
	public void QualityButtonTogglesMediumAndHighOnMobile()
	{
		Start();
		Run("wait 2");
		Assert.Equal("Medium", Label("MainMenu/QualityLevel"));
		string output = Run("click Quality");
		Assert.Contains("Quality settings changed to 1: High.", output);
		Assert.Equal("High", Label("MainMenu/QualityLevel"));
		Assert.Equal(2000, Shader.globalMaximumLOD);
		Assert.True(Shader.IsKeywordEnabled("QUALITY_VERY_HIGH"));
		Assert.False(Shader.IsKeywordEnabled("QUALITY_MEDIUM"));
		Assert.Equal((int)QualityProfiler.QualityLevel.High, PlayerPrefs.GetInt("QUALITY_LEVEL_SAVED_DATA"));

		Run("click Quality");
		Assert.Equal("Medium", Label("MainMenu/QualityLevel"));
		Assert.Equal(1500, Shader.globalMaximumLOD);
		Assert.Equal((int)QualityProfiler.QualityLevel.Medium, PlayerPrefs.GetInt("QUALITY_LEVEL_SAVED_DATA"));
	}

	[Fact]
	public void PolishFlagReloadsTheMenuInPolishAndIsKept()
	{
		Start();
		Run("wait 2\nclick Polish\nwait 8");
		Assert.Equal("Level_02_MainMenu", Application.loadedLevelName);
		Assert.Equal("Nowa gra", Label("NewGame/Label"));
		Assert.Equal("Flag_Polish", Runner.FindActive("MainMenu/LanguageIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal(GameData.HotSeatLabelScalePolish, Runner.FindActive("HotSeat/Label").transform.localScale.x);

		Restart();
		Run("wait 2");
		Assert.Equal("Nowa gra", Label("NewGame/Label"));

		// A new game wipes the saved data, but the language stays Polish in the prologue (its first
		// fight's GUI, once the walk tutorial is played).
		Run("click NewGame\nwait 20");
		Assert.Equal("Level_04_Prologue", Application.loadedLevelName);
		Run("tapat WalkTarget\nwait 8");
		Assert.Equal("Pomiń", Label("BattleGUI/SkipButton/Label"));
	}

	[Fact]
	public void FreeCameraSettingSurvivesANewGame()
	{
		Start();
		Run("wait 2\ncheck FreeCamera false\nclick NewGame");
		Assert.Equal(0, PlayerPrefs.GetInt(SettingDependentState.Key.USE_FREE_CAMERA.ToString(), -1));
		Assert.False(CameraSettings.Instance.ShouldUseFreeCamera());

		// The next level's world camera goes without it: the free-camera node switches itself off.
		Run("wait 20");
		Assert.Equal("Level_04_Prologue", Application.loadedLevelName);
		Assert.Null(Runner.FindActiveOrNull("FreeCamera"));
		Assert.Null(FreeCameraInputFacade.Instance);
	}
}
