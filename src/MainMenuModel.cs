/*
 * Holds the main-menu actions. Each one updates a settings or game singleton and, where a widget
 * shows that value, asks the MainMenuView to refresh it. The view cast assumes a MainMenuView was
 * set; with any other view, the cast yields null and those calls throw.
 */
using UnityEngine;

public class MainMenuModel : Model {

	#region public methods

	public void changeQuality() {
		QualityProfiler.Instance.nextQuality();
		(view as MainMenuView).refreshQualityLevel();
	}

	public void startGame(bool itIsANewGame) {
		if (itIsANewGame)
			resetForNewGame();
		string levelToLoad = StoredData.LoadStringValue("SpawnLevel");
		// With saves enabled, the stored spawn level is loaded unless it is not a campaign level,
		// in which case Intro is used. Otherwise GameMaster's LevelToLoad is loaded and the
		// new-game flag is replaced: it is true only when the stored spawn differs. So a stored
		// "X" with target "X" loads as a continue.
		if (GameMaster.Instance.LoadLevelFromSave) {
			bool loadedLevelIsACampaign = GameMaster.Instance.GameLevelNames.IsACampaignLevel(levelToLoad);
			if (!loadedLevelIsACampaign) {
				levelToLoad = GameMaster.Instance.GameLevelNames.Intro;
			}
		} else {
			// Default play point for level that sets LoadLevelFromSave Off 
			itIsANewGame = levelToLoad != GameMaster.Instance.LevelToLoad;
			levelToLoad = GameMaster.Instance.LevelToLoad;
		}

		GameMaster.Instance.LoadLevel(levelToLoad, itIsANewGame);
	}

	public void resetForNewGame() {
		// The camera setting is read before DeleteAll wipes stored data. The audio and camera
		// settings are then written back, so a new game keeps them.
		bool prevFreeCameraSettings = CameraSettings.Instance.ShouldUseFreeCamera();
		StoredData.DeleteAll();
		GameAudioSettings.Instance.Sound.Save();
		GameAudioSettings.Instance.Music.Save();
		setFreeCamera(prevFreeCameraSettings);
	}

	public void quitGame() {
		Application.Quit();
	}

	public void showOptions() {}

	public void showCredits() {}

	public void showShop() {}


	public void changeMusicVolume(float _value){
		GameAudioSettings.Instance.Music.Volume = _value;
		(view as MainMenuView).refreshVolumeSliders();
	}

	public void changeSoundVolume(float _value){
		GameAudioSettings.Instance.Sound.Volume = _value;
		(view as MainMenuView).refreshVolumeSliders();
	}

	public void setFreeCamera(bool useIt) {
		CameraSettings.Instance.SaveFreeCameraSetting(useIt);
	}

	public void showFacebook(){
		Application.OpenURL("http://www.facebook.com/pages/Weldedex/100000000000001");
	}

	public void showMoreGames(){
		if (HotSeatsData.Instance != null) {
			HotSeatsData.Instance.setupHotSeatsGame();
		}
	}
	
	public void showWeldedexNews(){
		Application.OpenURL("http://weldedex.example");
	}

	public void lockControl() {
		(view as MainMenuView).lockControl();
	}
	
	public void unlockControl() {
		(view as MainMenuView).unlockControl();
	}

	public void changeCurrentLanguage() {
		(view as MainMenuView).refreshLanguageIcon();
	}

	#endregion

	public override void initialize(){
		base.initialize();
	}
}
