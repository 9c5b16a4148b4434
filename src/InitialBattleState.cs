/*
 * Entry state of a battle. It resets the turn state, prepares board nodes, the HUD, spells and
 * cards, and then moves to ArrangeUnitsState if the player's card names include ArrangeUnits,
 * otherwise to StartBattleState.
 */
using System.Linq;
using UnityEngine;

public class InitialBattleState : BaseBattleState
{
    public InitialBattleState(BattleFSM _fsm) : base(_fsm) { }

    private static string ARRANGE_UNITS_CARD = "ArrangeUnits";

    /// <summary>
    /// Empty override, so actions reaching this state have no effect.
    /// </summary>
    public override void handleActionSelection(Action _action ){}

    public override bool isActionRequired(){ return true;}

    public override void stateBegin()
    {
        changeState(new InitialTurnState(this));
        BoardField.Instance.InitializeUnitAndCollisionNodes();

        BattleMaster.Instance.BattleFSM.selectAction(Action.SKIP);

        GameGUIController.Instance.HUD.disable();
        SpellsLoader.Instance.initializeSpells();
        CardsLoader.Instance.initializeCards();

        checkForArrangeUnitsCard();
    }

    private void checkForArrangeUnitsCard()
    {
        // The check uses PlayerData's card names, not the cards loaded for the battle.
        if(PlayerData.Instance.PlayerCardsNames.Contains(ARRANGE_UNITS_CARD))
        {
            stateMachine.changeState(new ArrangeUnitsState(stateMachine));
        }
        else
        {
            stateMachine.changeState(new StartBattleState(stateMachine));
        }
    }
}
