/// <summary>
/// Shows a localized panic message naming the entity, then queues three actions in order: panic,
/// wait until it stops moving, and advance its state with SKIP.
/// </summary>
public class PanicTurnDescription : ITurnDescription {
    private static readonly string PanicModeKey = "PanicMode";
    public void PerformTurn(BoardEntity _entity) {
        GameGUIController.Instance.BattleGUI.setMessage(string.Format(LanguageManager.Instance.getValue(PanicModeKey), LanguageManager.Instance.getValue(_entity.Properties.Name)));
        ActionsQueuer.Instance.addAction(new PanicAction(_entity));
        ActionsQueuer.Instance.addAction(new WaitForStopMovingAction(_entity));
        ActionsQueuer.Instance.addAction(new NextStateAfterAction(_entity, Action.SKIP));
    }
}
