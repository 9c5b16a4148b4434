/*
 * Named, localizable effect with an MP cost, gesture data and description data. Its battle name
 * and description feed the message shown when bonuses apply. The nested SpellDescription builds
 * localized texts from keys and reads the spell's keys and icon through an owner link that the
 * Description getter sets on every access.
 */
using UnityEngine;

[System.Serializable]
public class Spell : EntityEffect, ISpell, INamedObject
{
	[SerializeField]
	private string spellNameKey; // Localization key

	[SerializeField]
	private SpellData spellData;
	[SerializeField]
	private SpellProperties spellProperties;
	[SerializeField]
	private SpellDescription description;

	public SpellProperties SpellProperties{
		get{ return this.spellProperties;}
	}

	public SpellData SpellData{ 
		get{ return this.spellData;}
	}

	public SpellDescription Description{
		get
		{
			// owner is a plain private field that is not serialized, so it is set here before any
			// caller uses a method that reads it.
			description.SetDescriptionOwner(this);
			return description;
		}
	}

	public string SpellNameKey
	{
		get { return spellNameKey; }
		set { spellNameKey = value; }
	}

	public override string BattleName
	{
		get
		{
			return Localization.instance.Get(SpellNameKey);
		}
	}

	public override string BattleDescription
	{
		get
		{
			return Description.BattleEffectMessage();
		}
	}

	public string Name
	{
		// The spell's name is its GameObject's name, so renaming the spell renames the object.
		get { return this.gameObject.name; }
		set { this.gameObject.name = value; }
	}

	[System.Serializable]
	public class SpellDescription
	{
		private Spell owner;
		private static readonly string showDescriptionTextKey = 
			"Spell_ShowDesc";

		[SerializeField]
		private UIAtlas customIconAtlasIfNeeded;
		[SerializeField] 
		private string youHaveUnlockedTextKey = "You Have Unlocked Spell Key";


		[SerializeField]
		private string battleEffectMessageKey =
			"Battle_Message_CriticalChangeIncreased";

		/// <summary>
		/// The unlock text is a format string whose {0} receives the localized spell name.
		/// </summary>
		public string getLocalizedUnlockText()
		{
			string you_have_unlocked = LanguageManager.Instance.getValue(youHaveUnlockedTextKey);
			string spell_name = LanguageManager.Instance.getValue(owner.SpellNameKey);
			return string.Format(you_have_unlocked, spell_name);
		}

		public string getLocalizedDescriptionText()
		{
			return LanguageManager.Instance.getValue(owner.spellData.SpellDescriptionKey);
		}

		public string getLocalizedShowDescriptionText()
		{
			string you_have_unlocked = LanguageManager.Instance.getValue(showDescriptionTextKey);
			string spell_name = LanguageManager.Instance.getValue(owner.SpellNameKey);
			return string.Format(you_have_unlocked, spell_name);
		}

		public string BattleEffectMessage()
		{
			return LanguageManager.Instance.getValue(battleEffectMessageKey);
		}

		public string getIconSpriteName()
		{
			// The icon sprite comes from the owner's EffectData.
			return owner.Data.NguiSpriteName;
		}

		public UIAtlas getCustomPortraitAtlas()
		{
			return customIconAtlasIfNeeded;
		}

		public void SetDescriptionOwner(Spell newOwner)
		{
			owner = newOwner;
		}

		public void setYouHaveUnlockedTextKey(string newYouHaveUnlockedTextKey)
		{
			youHaveUnlockedTextKey = newYouHaveUnlockedTextKey;
		}
	}
}
