/*
 * Handles the player mage's turn, in which a spell from SpellsController or a card from
 * CardsController is cast. StateBegin enables spells and picks the mage: in hot-seat games it is
 * the current unit and its HP and MP are shown, otherwise it is the player mage.
 * EFFECT_REQUIRE_UNIT and EFFECT_REQUIRE_TILE actions switch which input the state asks for. Unit
 * and tile clicks are passed to SpellsController while it is enabled and to CardsController
 * otherwise. Each kind of selection is latched once accepted, and the Tutorial gets the first
 * chance to consume any action.
 */
using UnityEngine;
public class PlayerMageTurn : BaseTurnState
{
	private bool unitRequired = false;
	/// <summary>
	/// Latched by the first accepted unit and never cleared in this class, so a later unit click is
	/// ignored for the rest of the state.
	/// </summary>
	private bool unitSelected = false;
	private bool tileRequired = false;
	/// <summary>
	/// Set by the first accepted tile, after which SelectPosition ignores further clicks.
	/// </summary>
	private bool tileSelected = false;
	private BoardEntity selectedEntity = null;
	private Mage mage = null;

    public PlayerMageTurn(BaseBattleState _battleState)
    : base(_battleState)
	{
	}


	public override bool IsActionRequired()
	{
		return true;
	}

	public override bool IsUnitRequired()
	{
		return unitRequired;
	}

	public override bool IsFieldRequired()
	{
		return tileRequired;
	}

	public override void SelectEnemy(BoardEntity _entity)
	{
		processEntitySelection(_entity);
		// Teleport keeps the normal camera and marks; every other effect zooms the action camera
		// to the target.
		if (selectedEntity != null && SpellsController.Instance.GetUsedEffect() != null)
		{
			if (!(SpellsController.Instance.GetUsedEffect() is TeleportSpell))
			{
				CameraManager.Instance.performActionCamera(selectedEntity.gameObject, true);
				EntityMarksController.Instance.hideAllUnitsMarks();
			}
		}
	}

	public override void SelectPlayer(BoardEntity _entity)
	{
		processEntitySelection(_entity);
	}

	public override void SelectPosition(Vector3 _position)
	{
		Vector2 gridPosition = BoardHelper.WorldToGridPosition(_position);
		// A tile is taken only after a unit has been accepted, while no unit is being requested,
		// and only when the selected entity's footprint fits there empty.
		if (tileSelected == false && unitRequired == false && selectedEntity != null &&
			BoardField.Instance.IsPlaceEmpty(gridPosition, selectedEntity.Properties.BoardSize,
				selectedEntity.Properties.BoardPosition, true))
		{
			tileSelected = true;
			if (SpellsController.Instance.isEnabled())
			{
				SpellsController.Instance.processField(gridPosition);
			}
			else
			{
				CardsController.Instance.processField(gridPosition);
			}

			GameGUIController.Instance.BattleGUI.disableSkip();
			GameGUIController.Instance.BattleGUI.disableSpellbook();
		}
	}

	public override void SelectAction(Action _action)
	{
		// A true result means the tutorial consumed the action, so no state change happens.
		if (GameGUIController.Instance.Tutorial.ProcessAction(_action))
		{
			return;
		}

		switch (_action)
		{
			case Action.END_TURN:
				{
					GameGUIController.Instance.BattleGUI.undimScreen();
					battleState.changeState(new EndTurnState(battleState));
				}
				break;

			case Action.EFFECT_REQUIRE_UNIT:
				{
					unitRequired = true;
					GameGUIController.Instance.BattleGUI.undimScreen();
					CameraManager.Instance.enableCameraDrag(0.0f);
				}
				break;

			case Action.EFFECT_REQUIRE_TILE:
				{
					tileRequired = true;
					// A tile request replaces any pending unit request, which opens the tile
					// branch of SelectPosition.
					unitRequired = false;

					BoardField.Instance.ShowWholeField();
				}
				break;
		}
	}

	public override void StateBegin()
	{
		BoardField.Instance.HideWholeField();
		SpellsController.Instance.enable();
		GameGUIController.Instance.BattleGUI.prepareMageBeginStateGUI();
		if (GameMaster.Instance.HotSeats)
		{
			mage = (Mage)BattleMaster.Instance.UnitsController.getCurrentUnit();
			GameGUIController.Instance.BattleGUI.setHpMpAndShow(mage.MageProperties.HP, mage.MageProperties.MP, mage.MageProperties.BaseUnitHP, mage.MageProperties.MPMax);
		}
		else
		{
			mage = BattleMaster.Instance.UnitsController.getPlayerMage();
		}
        // The cast speed bonus starts from zero on every mage turn.
        mage.MageProperties.CastSpeedBonus = 0.0f;
        CameraManager.Instance.disableCameraDrag();
	}

	public override void StateEnd()
	{
		mage.UpdateSpecialResults();
		mage.Effects.postUpdateEffects(BattleMaster.Instance.UnitsController.getCurrentTurn() + 1);
		BoardField.Instance.HideWholeField();
		SpellsController.Instance.disable();
		GameGUIController.Instance.BattleGUI.disableSkip();
		GameGUIController.Instance.BattleGUI.disableSpellbook();
		if (GameMaster.Instance.HotSeats)
		{
			// HP and MP are hidden only in hot-seat mode, matching where StateBegin shows them.
			GameGUIController.Instance.BattleGUI.hideMannaAndHP();
		}
		CameraManager.Instance.endActionCamera(true);
		CameraManager.Instance.enableCameraDrag(0.0f);
	}

	private void processEntitySelection(BoardEntity _entity)
	{
		if (unitSelected == true)
		{
			return;
		}
		unitSelected = true;
		selectedEntity = _entity;
		bool unitAccepted = false;
		if (SpellsController.Instance.isEnabled())
		{
			unitAccepted = SpellsController.Instance.processUnit(_entity);
		}
		else
		{
			unitAccepted = CardsController.Instance.processUnit(_entity);
		}
		// A rejected unit clears the latch, so the player can click another unit.
		if (unitAccepted == false)
		{
			unitSelected = false;
			selectedEntity = null;
		}
		else
		{
			GameGUIController.Instance.Tutorial.EntitySelected();
			GameGUIController.Instance.BattleGUI.disableSkip();
			GameGUIController.Instance.BattleGUI.disableSpellbook();
		}
	}
}
