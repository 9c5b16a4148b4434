using UnityEngine;

/// <summary>
/// The battle pause menu. BattleGUIModel.pauseGame shows it after hiding the battle GUI, and the
/// game is paused (entities frozen) while it shows; resume unpauses and shows the battle GUI again,
/// whose OnEnable sees the pause and restores the turn controls.
/// </summary>
public class PauseGUIController : Controller
{
	public override void enable()
	{
		base.enable();
		GameMaster.Instance.PauseGame();
	}

	private void resume()
	{
		disable();
		GameMaster.Instance.UnpauseGame();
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
