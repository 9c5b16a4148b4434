/*
 * Queued mage action that casts a spell or plays a card. It hands the effect name to
 * SpellsController or CardsController, then the target unit when the effect is single-unit and not
 * self-cast. A Teleport spell also gets a destination tile from selectBestField.
 */
using UnityEngine;

public class MageAction : QueuedAction
{
	protected BoardEntity enemy;
	protected EntityEffect effect;
	
	public MageAction(BoardEntity _owner, BoardEntity _enemy, EntityEffect _effect) : base(_owner)
	{
		enemy = _enemy;
		effect = _effect;
	}
	
	public override void performAction()
	{
		GameGUIController.Instance.BattleGUI.hideCancelAttack(); 
		GameGUIController.Instance.BattleGUI.hideUndoAndCancel();
		if(effect as Spell != null)
		{
			SpellsController.Instance.processEffect(effect.name);
			if(effect.Properties.isForSingleUnit() && !effect.Properties.isSelfcasting())
			{
				SpellsController.Instance.processUnit(enemy);
				if(effect.name == "Teleport")
				{
					selectBestField();
				}
			}
		}else
		{
			CardsController.Instance.processEffect(effect.name);
			if(effect.Properties.isForSingleUnit() && !effect.Properties.isSelfcasting())
			{				
				CardsController.Instance.processUnit(enemy);
			}
		}
	}
	
	public override string ToString ()
	{
		return string.Format("[MageAction]: " + effect.name + " enemy: " + enemy);
	}
	
	/// <summary>
	/// Searches the top row (y = size.y - 1) for a FREE tile, scanning x from borderX down to 0
	/// while borderX grows from 1 up to size.x - 1. The first free tile found is used, and
	/// Vector2.zero marks that none was found.
	/// </summary>
	private void selectBestField()
	{
		int x = (int)(BattleSettings.Instance.size.x);
		int y = (int)(BattleSettings.Instance.size.y);
		
		int borderX = 1;
		
		Vector2 newVector = Vector2.zero;
		while(borderX < x)
		{
			for(int i = borderX; i >= 0; i--)
			{
				if(BoardField.Instance.GetNodeState(i, y-1) == BoardNodeState.FREE)
				{
					newVector = new Vector2(i, y-1);
					break;	
				}
			}	
			
			if(newVector != Vector2.zero)
			{
				break;	
			}
			
			borderX++;
		}
		// A full row leaves the unit where it stands.
		if(newVector == Vector2.zero)
			newVector = enemy.Properties.BoardPosition;
		 
		SpellsController.Instance.processField(newVector); 
	}
}
