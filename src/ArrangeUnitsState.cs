/*
 * Runs the pre-battle phase in which the player moves units one at a time within a strip of the
 * board. stateBegin shows the strip, fills a queue of player units, and calls setNextUnit.
 * setNextUnit takes the head of the queue, selects and marks it, and enters a SetUnitNewPosition
 * turn state. Board clicks go to that turn state only while a unit is selected. Once the queue is
 * empty, a delayed SKIP is requested, and a SKIP with an empty queue moves the machine to
 * StartBattleState.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrangeUnitsState : BaseBattleState
{
    /// <summary>
    /// Units still waiting to be placed; setNextUnit consumes them from index 0.
    /// </summary>
    private List<BoardEntity> _playerUnits = new List<BoardEntity>();

    public ArrangeUnitsState(BattleFSM _fsm) : base(_fsm){}

    public override void handleBoardSelection(Vector3 _tile)
    {
        
        if (BattleMaster.Instance.UnitsController.isUnitSelected())
        {
            currentTurnState.SelectPosition(_tile);
        }
    }

    public override bool isPlayerTurn()
    {
        return true;
    }

    public override void handleActionSelection(Action _action)
    {
        // SKIP is ignored while units remain, so the phase ends only after setNextUnit has emptied
        // the queue and sent its own SKIP.
        if (_action == Action.SKIP && _playerUnits.Count == 0)
        {
            stateMachine.changeState(new StartBattleState(stateMachine));
        }
    }

    public override bool isFieldRequired()
    {
        return currentTurnState.IsFieldRequired();
    }

    public override void stateBegin()
    {
        GameGUIController.Instance.BattleGUI.showArrangeUnitNode();

        ArrangeUnits arrangeUnits = (ArrangeUnits)CardsController.Instance.tryGetUserCard("ArrangeUnits");
        // Strip width used when tryGetUserCard returns null, meaning the player's card object is
        // not available.
        int arrangeDistance = 2;

        if (arrangeUnits != null)
        {
            arrangeDistance = arrangeUnits.ArrangeDistance;
        }


        // The field starts at the origin and spans arrangeDistance along x and the battle's full y
        // size. With the default of 2, only the first two columns are shown.
        BoardField.Instance.ShowField(new Vector2(0, 0), new Vector2(arrangeDistance, BattleSettings.Instance.size.y));

        getOnlyMoveableUnits();
        setNextUnit();
    }

    public override void stateEnd()
    {
        BattleMaster.Instance.UnitsController.deselectCurrentUnit();
        BoardField.Instance.HideWholeField();
        GameGUIController.Instance.BattleGUI.enableAfterArrange();
    }

    public void setNextUnit()
    {
        EntityMarksController.Instance.hideAllUnitsMarks();

        if (_playerUnits.Count == 0)
        {
            GameGUIController.Instance.BattleGUI.hideArrangeUnitNode();
            // The SKIP arrives 2 seconds later; handleActionSelection then sees an empty queue and
            // switches to StartBattleState.
            BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 2.0f);
            return;
        }

        GameGUIController.Instance.BattleGUI.enableInputOnly();
        GameGUIController.Instance.BattleGUI.setMessage(LanguageManager.Instance.getValue("Card_BattleMessage_ArrangeUnits"));
            
        BattleMaster.Instance.UnitsController.selectUnit(_playerUnits[0]);
        EntityMarksController.Instance.markEntity(_playerUnits[0]);

        // The unit is removed after being selected, so each call advances the queue by exactly one
        // unit.
        _playerUnits.RemoveAt(0);

        changeState(new SetUnitNewPosition(this));
    }

    private void getOnlyMoveableUnits()
    {
        _playerUnits = BattleMaster.Instance.UnitsController.getPlayerUnits();
        // The first unit returned by getPlayerUnits is dropped and is never offered for placement.
        _playerUnits.RemoveAt(0);
    }
}
