/*
 * Fills the army card UI from an ArmyCardModel: a stack count and a mage-specific sprite for each
 * of three unit slots, plus the stats and level bonuses of the selected unit. initializeView
 * caches the cast model and draws once, and the model calls refreshView again whenever the
 * selected unit changes.
 */
using UnityEngine;

public class ArmyCardView : View
{
	/**
	 * HP label.
	 */
	[SerializeField]
	private UILabel hpLabel;

	/**
	 * Defense label.
	 */
	[SerializeField]
	private UILabel defenseLabel;

	/**
	 * Attack label.
	 */
	[SerializeField]
	private UILabel attackLabel;

	/**
	 * Dexterity label.
	 */
	[SerializeField]
	private UILabel dexterityLabel;

	/**
	 * Luck label.
	 */
	[SerializeField]
	private UILabel luckLabel;

	/**
	 * Bonus attack label.
	 */
	[SerializeField]
	private UILabel bonusAttackLabel;

	/**
	 * Bonus defense label.
	 */
	[SerializeField]
	private UILabel bonusDefenseLabel;

	/**
	 * Bonus dexterity label.
	 */
	[SerializeField]
	private UILabel bonusDexterityLabel;

	/**
	 * Bonus luck label.
	 */
	[SerializeField]
	private UILabel bonusLuckLabel;

	/**
	 * Unit stack label.
	 */
	[SerializeField]
	private UILabel firstUnitStack;

	/**
	 * First unit sprite.
	 */
	[SerializeField]
	private UISprite[] firstUnitSprite;

	/**
	 * Unit stack label.
	 */
	[SerializeField]
	private UILabel secondUnitStack;

	/**
	 * Second unit sprite.
	 */
	[SerializeField]
	private UISprite[] secondUnitSprite;

	/**
	 * Unit stack label.
	 */
	[SerializeField]
	private UILabel thirdUnitStack;

	/**
	 * Third unit sprite.
	 */
	[SerializeField]
	private UISprite[] thirdUnitSprite;

	/**
	 * Card parameters.
	 */
	[SerializeField]
	private GameObject parameters;

	/**
	 * First unit GameObject.
	 */
	[SerializeField]
	private GameObject firstUnit;

	/**
	 * Second unit GameObject.
	 */
	[SerializeField]
	private GameObject secondUnit;

	/**
	 * Third unit GameObject.
	 */
	[SerializeField]
	private GameObject thirdUnit;

	/**
	 * Army card model instance.
	 */
	private ArmyCardModel armyModel;

	/*==============================================================================================
	PUBLIC
	==============================================================================================*/
	/**
	 * Initialize view background with model.
	 */
	public override void initializeView()
	{
		// Must run before refreshView, which reads armyModel; the cast throws if the assigned
		// model is not an ArmyCardModel.
		armyModel = (ArmyCardModel)model;
		refreshView();
	}

	/**
	 * Refresh view.
	 */
	public override void refreshView()
	{
		PlayerMage mage = GameMaster.Instance.Player.GetComponent<PlayerMage>();
		// Index into each slot's sprite array: 1 by default, 0 for a PlayerPaladin, 2 for a
		// PlayerElfMage.
		int selectedSprite = 1;

		if (mage is PlayerPaladin)
		{
			selectedSprite = 0;
		} 
		else if (mage is PlayerElfMage)
		{
			selectedSprite = 2;
		}

		// Mathf.Max clamps the stack at 0, so a negative stack count is shown as "0".
		firstUnitStack.text = Mathf.Max(0, armyModel.getUnitStack(ElementValue.FIRST)).ToString();

		// Exactly the sprite at selectedSprite is activated and the rest are hidden. For an elf
		// mage with three sprites, index 2 shows and 0 and 1 hide. If the array is shorter than
		// the index, every sprite stays hidden.
		for (int i = 0; i < firstUnitSprite.Length; i++) 
		{
			if(i == selectedSprite)
			{
				firstUnitSprite[i].gameObject.SetActive(true);
			}
			else
			{
				firstUnitSprite[i].gameObject.SetActive(false);
			}
		}

		firstUnit.SetActive(true);

		secondUnitStack.text = Mathf.Max(0, armyModel.getUnitStack(ElementValue.SECOND)).ToString();

		for (int i = 0; i < secondUnitSprite.Length; i++) 
		{
			if(i == selectedSprite)
			{
				secondUnitSprite[i].gameObject.SetActive(true);
			}
			else
			{
				secondUnitSprite[i].gameObject.SetActive(false);
			}
		}

		secondUnit.SetActive(true);

		thirdUnitStack.text = Mathf.Max(0, armyModel.getUnitStack(ElementValue.THIRD)).ToString();

		for (int i = 0; i < thirdUnitSprite.Length; i++) 
		{
			if(i == selectedSprite)
			{
				thirdUnitSprite[i].gameObject.SetActive(true);
			}
			else
			{
				thirdUnitSprite[i].gameObject.SetActive(false);
			}
		}

		thirdUnit.SetActive(true);

		// These five labels show whichever unit the model last selected, which is FIRST after the
		// model's initialize.
		hpLabel.text = armyModel.getCurrentUnitHP().ToString();
		defenseLabel.text = armyModel.getCurrentUnitDefense().ToString();
		attackLabel.text = armyModel.getCurrentUnitAttack().ToString();
		dexterityLabel.text = armyModel.getCurrentUnitDexterity().ToString();
		luckLabel.text = armyModel.getCurrentUnitLuck().ToString();
		refreshBonusParameter(armyModel.BonusAttack, bonusAttackLabel);
		refreshBonusParameter(armyModel.BonusDefense, bonusDefenseLabel);
	}

	/*==============================================================================================
	PRIVATE
	==============================================================================================*/
	/**
	 * Refresh bonus parameter based on its value.
	 */
	private void refreshBonusParameter(float _value, UILabel _label)
	{
		// Positive bonuses are shown with a plus sign: 2.5 becomes "+ 2.5". A zero or negative
		// bonus hides the label's GameObject instead of printing a value.
		if(_value > 0)
		{
			_label.text = "+ " + _value.ToString();
		}
		else
		{
			_label.gameObject.SetActive(false);
		}
	}
}
