/*
 * On start, sets the sibling ReadLocalizedText key to the perk type's enum name plus the suffix
 * for the player's mage class. PlayerPaladin uses CedricPerkName, PlayerElfMage uses IstisPerkName
 * and any other mage uses DessanPerkName.
 */
using UnityEngine;

[RequireComponent (typeof(ReadLocalizedText))]
public class CharacterDependentText : MonoBehaviour {
	/// <summary>
	/// Member names are the key prefixes themselves, so renaming one changes the keys looked up.
	/// </summary>
	public enum CharacterPerkKeyBase {
		SpecialAttack_Name_,
		Spell_Name_
	}

	#region inspector properites
	[SerializeField]
	private CharacterPerkKeyBase perkType;
	[SerializeField]
	private string CedricPerkName = string.Empty;
	[SerializeField]
	private string DessanPerkName = string.Empty;
	[SerializeField]
	private string IstisPerkName = string.Empty;
	#endregion

	#region private methods
	private void Start() {
		ReadLocalizedText readText = GetComponent<ReadLocalizedText>();
		PlayerMage mage = GameMaster.Instance.Player.GetComponent<PlayerMage>();
		if(mage is PlayerPaladin) {
			readText.ChangeKey(perkType.ToString() + CedricPerkName);
		} else if(mage is PlayerElfMage) {
			readText.ChangeKey(perkType.ToString() + IstisPerkName);
		} else {
			readText.ChangeKey(perkType.ToString() + DessanPerkName);
		}
	}
	#endregion
}
