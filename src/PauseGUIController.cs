using UnityEngine;

/// <summary>
/// The battle pause menu. BattleGUIModel.pauseGame shows it after hiding the battle GUI; resume
/// shows the battle GUI again, whose OnEnable sees the pause and restores the turn controls.
/// </summary>
public class PauseGUIController : Controller
{
	private void resume()
	{
		disable();
		CameraManager.Instance.enableCameraDrag();
		GameGUIController.Instance.BattleGUI.enable();
	}

	private void restartLevel()
	{
		GameMaster.Instance.ReloadLevel();
	}

	private void mainMenu()
	{
		GameMaster.Instance.LoadMainMenu();
	}
}
