using UnityEngine;

/// <summary>
/// Turns the main menu's buttons, sliders and checkbox into MainMenuModel calls. The private
/// handlers are called by name: UIButtonMessage functionNames for the buttons, the eventReceiver
/// functionNames of the sliders (float) and of the free-camera checkbox (bool).
/// </summary>
public class MainMenuController : Controller
{
	private MainMenuModel menuModel;

	/// <summary>
	/// Joined in Awake, because the sliders report their values from their own Start.
	/// </summary>
	private void Awake()
	{
		setupModelAndView();
		menuModel = (MainMenuModel)model;
	}

	/// <summary>
	/// The view reads the settings singletons, which are all awake by now.
	/// </summary>
	private void Start()
	{
		model.initialize();
	}

	private void newGame()
	{
		menuModel.startGame(true);
	}

	private void continueGame()
	{
		menuModel.startGame(false);
	}

	private void quitGame()
	{
		menuModel.quitGame();
	}

	private void changeQuality()
	{
		menuModel.changeQuality();
	}

	private void showFacebook()
	{
		menuModel.showFacebook();
	}

	private void showMoreGames()
	{
		menuModel.showMoreGames();
	}

	private void showWeldedexNews()
	{
		menuModel.showWeldedexNews();
	}

	private void changeLanguage()
	{
		menuModel.changeCurrentLanguage();
	}

	private void musicVolumeChanged(float _value)
	{
		menuModel.changeMusicVolume(_value);
	}

	private void soundVolumeChanged(float _value)
	{
		menuModel.changeSoundVolume(_value);
	}

	private void freeCameraChanged(bool _useIt)
	{
		menuModel.setFreeCamera(_useIt);
	}
}
