using UnityEngine;

[System.Serializable()]
public class QueueSlot : MonoBehaviour
{
	/**
	 * The slot background.
	 */
	[SerializeField]
	private UISprite background;

	/**
	 * The slot unit image.
	 */
	[SerializeField]
	private UISprite unitImage;

	/**
	 * The slot unit count.
	 */
	[SerializeField]
	private UILabel stackLabel;

	/**
	 * The slot unit count object.
	 */
	[SerializeField]
	private GameObject stackObject;

	/**
	 * The owner unit queue view.
	 */
	private UnitQueueView ownerView;

	/**
	 * The slot alpha effect.
	 */
	private TweenAlpha slotAlphaTween;

	/**
	 * The slot position effect.
	 */
	private TweenPosition slotPositionTween;

	/**
	 * The loaded BoardEntity
	 */
	private BoardEntity ownedEntity;

	/*==============================================================================================
	PUBLIC
	==============================================================================================*/
	/**
	 * Gets the slot alpha tween duration.
	 */
	public float AlphaTweenDuration 
	{
		get { return slotAlphaTween.duration; }
	}

	/**
	 * Gets the slot position tween duration.
	 */
	public float PositionTweenDuration 
	{
		get { return slotPositionTween.duration; }
	}

	/**
	 * Gets the owned entity.
	 */
	public BoardEntity OwnedEntity
	{ 
		get { return ownedEntity; }
	}

	/**
	 * Gets the slot tween alpha value.
	 */
	public float AlphaTweenValue
	{
		get  {return slotAlphaTween.alpha;}
	}

	/**
	 * Sets unit properties.
	 */
	public void setUnit(BoardEntity _entity)
	{
		// The player's own entity gets the sorcerer background and no unit count; every other
		// entity gets the unit background.
		if (_entity.IsPlayer()) 
		{
			background.spriteName = ownerView.SorcererBackground;
			background.color = ownerView.PlayerUnitColor;
			stackObject.SetActive(false);
		} 
		else 
		{
			if(_entity.isPlayerUnit())
			{
				background.color = ownerView.PlayerUnitColor;
			}
			else
			{
				background.color = ownerView.EnemyUnitColor;
			}

			background.spriteName = ownerView.UnitBackground;
			// The label is filled even for an enemy mage, but its count object is hidden just
			// below.
			stackLabel.text = _entity.Properties.getCurrentStackedUnits().ToString();
			
			if(_entity.isEnemyUnitMage())
			{
				stackObject.SetActive(false);
			}
			else
			{
				stackObject.SetActive(true);
			}
		}
		
		unitImage.spriteName = _entity.Properties.NguiSpriteName;

		// Unsubscribe from the previous entity first, or a reused slot would keep reacting to that
		// entity's stack changes.
		if (ownedEntity != null) 
		{
			ownedEntity.Properties.OnStackChanged -= stackChanged;
		}

		ownedEntity = _entity;

		ownedEntity.Properties.OnStackChanged += stackChanged;
	}

	/**
	 * Slot can be show.
	 */
	public void showSlot()
	{
		// Playing the alpha tween in reverse fades the slot in; hideSlot plays it forward to fade
		// out.
		slotAlphaTween.Play(false);
	}

	/**
	 * Slot can be hide.
	 */
	public void hideSlot()
	{
		slotAlphaTween.Play(true);
	}

	/**
	 * Alpha effect will be reset.
	 */
	public void resetAlpha()
	{
		// Only a faded slot is reset, so a slot already at full alpha keeps any tween still in
		// progress.
		if(slotAlphaTween.alpha != 1)
		{
			slotAlphaTween.enabled = false;
			slotAlphaTween.alpha = 1;
			slotAlphaTween.Reset();
		}
	}

	/**
	 * Position effect can move left.
	 */
	public void moveLeft()
	{
		if(slotPositionTween != null)
		{
			slotPositionTween.Play(true);
		}
	}

	/**
	 * Position effect will be reset.
	 */
	public void resetPosition()
	{
		// Resets only when the tween exists and the slot has moved away from its start point.
		if(slotPositionTween != null && slotPositionTween.transform.position != slotPositionTween.from)
		{
			slotPositionTween.enabled = false;
			slotPositionTween.Reset();
		}
	}

	/**
	 * The slot will be initialize with all neccessary components.
	 */
	public void initialize(UnitQueueView _viewOwner)
	{
		// Must run before setUnit or the tween members, since they read ownerView and the cached
		// tweens.
		ownerView = _viewOwner;
		slotAlphaTween = gameObject.GetComponent<TweenAlpha>();
		slotPositionTween = gameObject.GetComponent<TweenPosition>();
	}

	/*==============================================================================================
	PRIVATE
	==============================================================================================*/
	/**
	 * Stacked units number has been changed.
	 */
	private void stackChanged(BoardEntity _entity, int _stack)
	{
		// A stack at zero or an entity with no HP hands the slot to the view for removal instead
		// of updating the count.
		if(_stack <= 0 || ownedEntity.Properties.HP <= 0)
		{
			ownerView.destroyUnit(this);
		}
		else
		{
			stackLabel.text = _stack.ToString();
		}
	}
}
