using UnityEngine;

/// <summary>
/// Battle popup controller.
/// </summary>
public class BattlePopupController : Controller
{
    private FightPropertiesNPC fightProperties;
    /// <summary>
    /// Battle arena for this fight.
    /// </summary>
    private GameObject battleArena;

    /// <summary>
    /// Count of random elements in map.
    /// </summary>
    private int randomElementsCount;

    /// <summary>
    /// Should hide retreat button.
    /// </summary>
    private bool hideRetreat;

    public System.Action OnAttack;
    public System.Action OnRetreat;

    /// <summary>
    /// Set popup data and show.
    /// </summary>
    /// <param name="_npc">Npc fight try to.</param>
    /// <param name="_battleArena">Battle arena for this fight.</param>
    public void setupAndShow(FightNPC _npc, GameObject _battleArena, bool _hideRetreat)
    {
        // Fight data is cached now because attack() passes it to StartFight later, after the
        // player closes the popup.
        this.fightProperties = _npc.FightProperties;
        this.battleArena = _battleArena;
        this.randomElementsCount = _npc.MaxMapElementsToGenerate;
        this.hideRetreat = _hideRetreat;
        // Player movement and the HUD stay off while the popup is open. Retreat turns them back
        // on, and the battle takes over on attack.
        GameMaster.Instance.DisablePlayerController(false);
        GameGUIController.Instance.HUD.disable();

        this.setupModelAndView();
        (this.model as BattlePopupModel).setupPopup(this.fightProperties);
        // This must follow setupPopup, because initializeView inside it turns the retreat button
        // back on.
        if(hideRetreat)
            (this.model as BattlePopupModel).hideRetreat();
        this.gameObject.SetActive(true);
    }

    private void NotifyAttack()
    {
        if (OnAttack != null)
        {
            OnAttack();
        }
    }

    private void NotifyRetreat()
    {
        if (OnRetreat != null)
        {
            OnRetreat();
        }
    }

    /// <summary>
    /// Event handler for retreat button
    /// </summary>
    private void retreat()
    {
        GameMaster.Instance.EnablePlayerController(true);
        GameGUIController.Instance.HUD.enable();
        // The popup is hidden before the listeners run, so a handler that reopens it is not
        // undone.
        this.gameObject.SetActive(false);
        this.NotifyRetreat();
    }

    /// <summary>
    /// Event handler for attack button.
    /// </summary>
    private void attack()
    {
        GameMaster.Instance.StartFight(this.battleArena, this.fightProperties, this.randomElementsCount, hideRetreat);
        this.gameObject.SetActive(false);
        this.NotifyAttack();
    }
}
