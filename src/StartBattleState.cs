/*
 * Enables the battle GUI, shows the localized BeginBattle message and passes straight on to
 * InBattleState within the same call.
 */
using UnityEngine;

public class StartBattleState : BaseBattleState
{
    public StartBattleState(BattleFSM _fsm) : base(_fsm) { }

    private static readonly string BeginBattleKey = "BeginBattle";
    public override void stateBegin()
    {
        GameGUIController.Instance.BattleGUI.enable();
        GameGUIController.Instance.BattleGUI.setMessage(LanguageManager.Instance.getValue(BeginBattleKey));
        stateMachine.changeState(new InBattleState(stateMachine));
    }
}
