using UnityEngine;

/// <summary>
/// A reward set in the inspector (gold and XP), shown through the UnlockedPopup queue and given
/// through PlayerData. Chests show it and then give it; cutscenes only show their popups.
/// OnClose runs when the queue of popups has been closed.
/// </summary>
public class PopupElement : MonoBehaviour
{
	[SerializeField]
	private int gold;
	[SerializeField]
	private int xp;

	public System.Action OnClose;

	public virtual void setAndActivatePopup()
	{
		showPopup(string.Empty,
		          gold != 0 ? LanguageKeys.POPUP_AddGold(gold) : string.Empty,
		          xp != 0 ? LanguageKeys.POPUP_AddXP(xp) : string.Empty,
		          null,
		          UnlockedPopupModel.Type.Default,
		          string.Empty);
	}

	public virtual void processOutcome()
	{
		PlayerData.Instance.addGold(gold);
		PlayerData.Instance.addXP(xp);
	}

	/// <summary>
	/// Queues the popup; the arguments are those of UnlockedPopupController.showPopup.
	/// </summary>
	protected void showPopup(string _spriteName, string _header, string _description, UIAtlas _atlas, UnlockedPopupModel.Type _type, string _cardName)
	{
		UnlockedPopupController popup = GameGUIController.Instance.UnlockedPopup;
		UnlockedPopupModel popupModel = popup.getPopupModel();
		popupModel.OnAllPopupsClosed += popupClosed;
		popupModel.addPopup(() => popup.showPopup(_spriteName, _header, _description, _atlas, _type, _cardName));
	}

	protected virtual void popupClosed()
	{
		if (OnClose != null)
		{
			OnClose();
		}
	}
}
