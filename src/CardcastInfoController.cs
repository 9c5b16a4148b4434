using UnityEngine;
using UnityExtentions;

/// <summary>
/// Shows a played card's icon with the message of this instance (the battle GUI has one for
/// success and one for failure), then hides itself. The message key takes {0}, the card's name.
/// </summary>
public class CardcastInfoController : MonoBehaviour
{
	[SerializeField]
	private UISprite cardIcon;
	[SerializeField]
	private UILabel messageLabel;
	[SerializeField]
	private string messageKey = "Cardcast_Success";
	[SerializeField]
	private float showTime = 2f;

	public void play(Card _card)
	{
		cardIcon.spriteName = _card.Description.getIconSpriteName();
		messageLabel.text = string.Format(LanguageManager.Instance.getValue(messageKey), _card.LocalizationCardName);
		gameObject.SetActive(true);
		StopAllCoroutines();
		this.Delay(() => gameObject.SetActive(false), showTime);
	}
}
