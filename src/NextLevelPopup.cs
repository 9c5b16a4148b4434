using UnityEngine;

/// <summary>
/// Announces the way to the next level ("POPUP_NextLevel", "POPUP_NextLevelDesc"); closing it
/// accepts, which loads the level.
/// </summary>
public class NextLevelPopup : PopupElement
{
	private System.Action onAccept;

	public void setAndActivatePopup(System.Action _onAccept)
	{
		onAccept = _onAccept;
		setAndActivatePopup();
	}

	public override void setAndActivatePopup()
	{
		showPopup(string.Empty,
		          LanguageManager.Instance.getValue("POPUP_NextLevel"),
		          LanguageManager.Instance.getValue("POPUP_NextLevelDesc"),
		          null,
		          UnlockedPopupModel.Type.Default,
		          string.Empty);
	}

	protected override void popupClosed()
	{
		onAccept();
		base.popupClosed();
	}
}
