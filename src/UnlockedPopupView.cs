/*
 * Fills the labels and sprites of a popup announcing an unlock, and shows or hides the popup's
 * whole game object. The content type and sprite name decide which icons appear. Each setData call
 * sets the visibility of every icon part, so nothing shown by an earlier call carries over.
 */
using UnityEngine;

public class UnlockedPopupView : View
{
	[SerializeField]
	private UILabel descriptionLabel;

	[SerializeField]
	private UILabel unlockedTextLabel;

	[SerializeField]
	private UILabel cardNameTextLabel;

	[SerializeField]
	private UIAtlas baseAtlas;

	[SerializeField]
	private UISprite spellIconSprite;

	[SerializeField]
	private UISprite cardIconSprite;

	[SerializeField]
	private UISprite spellSignSprite;

	[SerializeField]
	private GameObject specialAttackIconNode;

	[SerializeField]
	private UIAtlas spellSignAtlas;

	/// <summary>
	/// A null _atlas makes both icon sprites fall back to baseAtlas. The spell sign sprite's atlas
	/// is not changed here.
	/// </summary>
	public void setData(string _text, string _description, string _spriteName = "", UIAtlas _atlas = null, UnlockedPopupModel.Type contentType = UnlockedPopupModel.Type.Default, string cardName = "")
	{
		descriptionLabel.gameObject.SetActive(value: true);
		descriptionLabel.text = _description;
		unlockedTextLabel.text = _text;
		if (_atlas == null)
		{
			spellIconSprite.atlas = baseAtlas;
			cardIconSprite.atlas = baseAtlas;
		}
		else
		{
			spellIconSprite.atlas = _atlas;
			cardIconSprite.atlas = _atlas;
		}
		// Text only: hides the icons, card name, spell sign and special attack marker before
		// returning.
		if (_spriteName == string.Empty)
		{
			spellIconSprite.gameObject.SetActive(value: false);
			cardIconSprite.gameObject.SetActive(value: false);
			cardNameTextLabel.gameObject.SetActive(value: false);
			spellSignSprite.gameObject.SetActive(value: false);
			specialAttackIconNode.SetActive(value: false);
			return;
		}
		// Every type except Card, including Spell and SpecialAttack, shows the spell icon. Card
		// shows the card icon together with the cardName label.
		if (contentType != UnlockedPopupModel.Type.Card)
		{
			spellIconSprite.spriteName = _spriteName;
			spellIconSprite.gameObject.SetActive(value: true);
			cardIconSprite.gameObject.SetActive(value: false);
			cardNameTextLabel.gameObject.SetActive(value: false);
			spellSignSprite.gameObject.SetActive(value: false);
		}
		else
		{
			cardIconSprite.spriteName = _spriteName;
			spellIconSprite.gameObject.SetActive(value: false);
			cardNameTextLabel.gameObject.SetActive(value: true);
			cardIconSprite.gameObject.SetActive(value: true);
			cardNameTextLabel.text = cardName;
			spellSignSprite.gameObject.SetActive(value: false);
		}
		// SpecialAttack adds its marker and keeps the spell sign off.
		if (contentType == UnlockedPopupModel.Type.SpecialAttack)
		{
			specialAttackIconNode.SetActive(value: true);
			spellSignSprite.gameObject.SetActive(value: false);
		}
		else
		{
			specialAttackIconNode.SetActive(value: false);
		}
		// For example, with Spell, the spell icon shows, the card icon stays hidden, and the sign
		// is turned back on with the same sprite name as the icon.
		if (contentType == UnlockedPopupModel.Type.Spell)
		{
			spellSignSprite.spriteName = _spriteName;
			spellSignSprite.gameObject.SetActive(value: true);
		}
		// Both icon sprites end up holding the current name, whichever of them is visible.
		spellIconSprite.spriteName = _spriteName;
		cardIconSprite.spriteName = _spriteName;
	}

	/// <summary>
	/// Shows or hides the whole popup object without changing the data set by setData.
	/// </summary>
	public void show()
	{
		base.gameObject.SetActive(value: true);
	}

	public void hide()
	{
		base.gameObject.SetActive(value: false);
	}
}
