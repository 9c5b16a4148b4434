using UnityEngine;
using UnityExtentions;

/// <summary>
/// Shows a spell's icon with a message on how its cast went, then hides itself. Each message key
/// takes {0}, the spell's name.
/// </summary>
public class SpellcastInfoController : MonoBehaviour
{
	public enum SpellcastInfoType
	{
		Success,
		NoMana,
		NoTarget
	}

	[SerializeField]
	private UISprite spellIcon;
	[SerializeField]
	private UILabel messageLabel;
	[SerializeField]
	private string successKey = "Spellcast_Success";
	[SerializeField]
	private string noManaKey = "Spellcast_NoMana";
	[SerializeField]
	private string noTargetKey = "Spellcast_NoTarget";
	[SerializeField]
	private float showTime = 2f;

	public void play(Spell _spell, SpellcastInfoType _type)
	{
		string key = successKey;
		if (_type == SpellcastInfoType.NoMana)
		{
			key = noManaKey;
		}
		else if (_type == SpellcastInfoType.NoTarget)
		{
			key = noTargetKey;
		}
		spellIcon.spriteName = _spell.Description.getIconSpriteName();
		messageLabel.text = string.Format(LanguageManager.Instance.getValue(key), LanguageManager.Instance.getValue(_spell.SpellNameKey));
		gameObject.SetActive(true);
		StopAllCoroutines();
		this.Delay(() => gameObject.SetActive(false), showTime);
	}
}
