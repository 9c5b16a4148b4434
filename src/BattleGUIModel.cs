/*
 * Holds the battle HUD's turn timer and connects it to the battle. A per-unit timeline drains from
 * 1 to 0 over BattleSettings.turnTime seconds while counting is on; when it runs out, the book is
 * closed and a skip is selected. initialize runs on every enable of the controller. It subscribes
 * to the units controller's unit-change and battle-end events, unless it is resuming from pause,
 * and battleEnded removes both subscriptions. Spellbook and card pages go through SpellSlots and
 * CardSlots, and skip, cancel and special actions pass through the battle state machine only when
 * it asks for an action.
 */
using UnityEngine;
using System.Collections;

public class BattleGUIModel : Model {

    /// <summary>
    /// Prefix for a stored flag per unit type; the unit's type name is appended, and the flag is
    /// saved as 1 once that type's special tooltip has been shown.
    /// </summary>
    private static readonly string TUTORIAL_SPECIAL_UNIT = "TUTORIAL_SPECIAL_UNIT";

    [SerializeField]
    private SpellSlots spellSlots;

    [SerializeField]
    private UnitStackController unitStackInfo;

    [SerializeField]
    private UnitQueueController unitQueue;

    [SerializeField]
    private CardSlots cardSlots;

    private BattleGUIView battleView;

    private bool pauseEnabled;
    private bool countTime;
    private bool spellbookOpened;
    /// <summary>
    /// Fraction of the current unit's turn left: 1 is full, 0 is empty. It is reset to 1 on every
    /// unit change.
    /// </summary>
    private float timelineTime = 1f;

    public float GetTurnPerformedPercentage(){
        // Multiplying and then dividing by turnTime cancels out, so in effect this returns
        // timelineTime.
        return timelineTime * BattleSettings.Instance.turnTime / BattleSettings.Instance.turnTime;
    }

    public void ForceRefreshUnitStacks(){
        unitStackInfo.ForceUnitStackUpdate();
    }

    public override void initialize()
	{
		base.initialize();
		battleView = (BattleGUIView)view;
		// Coming back from pause must not subscribe the battle events again; it only restores the
		// skip and timeline for a unit played by hand (a player-side one, or any in the hot seat).
		if (pauseEnabled)
		{
			pauseEnabled = false;
			BoardEntity entity = BattleMaster.Instance.UnitsController.getCurrentUnit();
			if (entity.isPlayerSide() || GameMaster.Instance.HotSeats)
			{
    			battleView.showSkipAndTimeline();
			}
		}
		else
		{
			// First-time setup only; battleEnded removes both handlers, so the next fresh
			// initialize does not add them twice.
			BattleMaster.Instance.UnitsController.OnBattleEnd += battleEnded;
			
			BattleMaster.Instance.UnitsController.OnUnitChanged += unitChanged;
		}
        // The unit stack and queue are optional and null-checked, while spellSlots is always
        // initialized.
        if (unitStackInfo!=null)
        {
            unitStackInfo.initialize();
        }

        if (unitQueue!=null)
        {
        	unitQueue.initialize();
        }
        spellSlots.initialize();
	}

    public void UseSpecial() {
        // Runs as a coroutine because it may have to wait for the tooltip popup to close.
        StartCoroutine( useSpecjalWithToolTip() );
    }
    
    public void UndoFight()
    {
        BattleMaster.Instance.undoFight();
        // Called after the undo so the dim state matches the restored battle.
        battleView.EnsureScreenIsUndimmedCorrectly();
        InfoLabelSpawner.Instance.ClearHitPercentInfo();
    } 
    
    public void pauseGame()
    {
        CameraManager.Instance.disableCameraDrag();
        // Read by the next initialize to take the resume path.
        pauseEnabled = true;
        GameGUIController.Instance.PauseGUI.enable();
    }
    
    public void retry()
    {
        battleView.hideAllElements();
        BattleMaster.Instance.restartBattle();
    }
    
    public void skipTurn()
    {
        // Ignored unless the state machine is waiting for an action, so stray clicks cannot inject
        // a skip.
        if (BattleMaster.Instance.BattleFSM.isActionSelectionRequired()){
            BattleMaster.Instance.BattleFSM.selectAction(Action.SKIP);
        }
    }
    
    public void cancelCurrentAttack()
    { 
        if (BattleMaster.Instance.BattleFSM.isActionSelectionRequired()){
            BattleMaster.Instance.BattleFSM.selectAction(Action.CANCEL_ATTACK);
        }
    }
    
    /// <summary>
    /// Hides the whole HUD and shows the book, and disables the spells controller while the book is
    /// open. The flag lets a timeout close the book before it skips; closeBook reverses all of
    /// this.
    /// </summary>
    public void openSpellbook()
    {
        spellbookOpened = true;
        battleView.hideAllElements();
        battleView.showBookWithSpells();
        battleView.setupBookmarks();
        spellSlots.setupSlots();
        SpellsController.Instance.disable();
    }
    
    public void nextSpellsPage()
    {
        spellSlots.nextPage();
    }
    
    public void prevSpellsPage()
    {
        spellSlots.prevPage();
    }
    
    public void showActualSpells()
    {
        // No-op when the spells page is already shown; otherwise it reopens the spells page from a
        // reset page.
        if(battleView.SpellInBookVisible) { return; }
        battleView.showBookWithSpells();
        spellSlots.resetPage();
        spellSlots.setupSlots();
    }
    
    public void showActualCards()
    {
        if(battleView.CardInBookVisible) { return; }
        battleView.showBookWithCards();
        // The spell page arrows are hidden because card slots are shown in the same book.
        spellSlots.HidePagesArrows();
        cardSlots.setupSlots();
    }
    
    public void closeBook()
    {
        spellbookOpened = false;
        SpellsController.Instance.enable();
        battleView.showAllElements();
        battleView.hideBook();
        battleView.hideCancel();
    }

    public void enableTimeCounting() {
        countTime = true;
    }

    public void disableTimeCounting() {
        countTime = false;
    }

    /// <summary>
    /// Only the ArrangeUnitsState offers setNextUnit; the cast throws InvalidCastException if any
    /// other state is current.
    /// </summary>
    public void skipActualArrangeUnit() {
        ((ArrangeUnitsState)BattleMaster.Instance.BattleFSM.CurrentBattleState).setNextUnit();
    }

    private void unitChanged(BoardEntity _entity)
    {
        // Each new unit gets a full timeline.
        timelineTime = 1f;
        battleView.setTimeline(timelineTime);
        // During the tutorial, undo is hidden on every unit change.
        if (GameGUIController.Instance.Tutorial.IsInTutorial())
        {
            battleView.hideUndo();
        }
    }

    private void battleEnded(BattleMaster.BattleResult _result)
    {
        // Stopping the count keeps the timeline from firing a skip after the battle.
        countTime = false;
        string message;
        // NOT_DEFINED is shown as defeat as well.
        if (_result == BattleMaster.BattleResult.LOST || _result == BattleMaster.BattleResult.NOT_DEFINED) {
            message = LanguageManager.Instance.getValue("Defeat");
        } else {
            message = LanguageManager.Instance.getValue("Victory");
        }
        GameGUIController.Instance.BattleGUI.setMessage(message);
        BattleMaster.Instance.UnitsController.OnBattleEnd -= battleEnded;
        BattleMaster.Instance.UnitsController.OnUnitChanged -= unitChanged;
    }

    /// <summary>
    /// Example: with turnTime 30 at 60 fps, each frame removes about 1/1800, so the timeline
    /// empties after about 30 s. It is then clamped to 0, the book is closed if open, and SKIP is
    /// selected directly. Once the value is 0, the outer check stops updates until unitChanged
    /// resets it.
    /// </summary>
    void Update()
    {
        if(countTime){
            if(timelineTime > 0f)
            {
                timelineTime -= Time.deltaTime/BattleSettings.Instance.turnTime;
                if(timelineTime < 0f)
                {
                    timelineTime = 0;
                    if (spellbookOpened)
                    {
                        closeBook();
                    }
                    BattleMaster.Instance.BattleFSM.selectAction(Action.SKIP);
                }
                battleView.setTimeline(timelineTime);
            }
        }
    }

    /// <summary>
    /// Acts only when the state machine waits for an action. Skip is hidden while a first-time
    /// tooltip is up, and the popup is polled once per frame; when no popup is active, the loop
    /// ends at once and the special attack is selected.
    /// </summary>
    private IEnumerator useSpecjalWithToolTip() {
        if ( BattleMaster.Instance.BattleFSM.isActionSelectionRequired() ) {
            tryToShowSpecialTooltip();
            GameGUIController.Instance.BattleGUI.disableSkipPossibility();

            while( GameGUIController.Instance.UnlockedPopup.gameObject.activeSelf ) {
                yield return null;
            }

            GameGUIController.Instance.BattleGUI.enableSkipPossibility();

            BattleMaster.Instance.BattleFSM.selectAction(Action.SPECIAL_ATTACK);
        }
    }

    private void tryToShowSpecialTooltip() {
        UnitProperties actualUnit = BattleMaster.Instance.UnitsController.getCurrentUnit().Properties;
        string storageKeyForCurrentUnit = TUTORIAL_SPECIAL_UNIT + actualUnit.Type.ToString();

        // The tooltip shows when this unit type has no stored flag or its flag is 0; it is then
        // saved as 1, so each type shows it once.
        if( !StoredData.HasKey( storageKeyForCurrentUnit ) || StoredData.LoadIntValue( storageKeyForCurrentUnit ) == 0 ) {
            string portraitSprite = actualUnit.PortraitSpriteName;
            string followingScriptMessage = actualUnit.SpecialsDescription.getLocalizedShowDescriptionText();
            string showingScriptMessage = actualUnit.SpecialsDescription.getLocalizedDescriptionText();
            UIAtlas customAtlas = actualUnit.SpecialsDescription.getCustomPortraitAtlas();

            GameGUIController.Instance.UnlockedPopup.showPopup( portraitSprite, followingScriptMessage, showingScriptMessage, customAtlas, 
                                                                UnlockedPopupModel.Type.SpecialAttack, string.Empty );

            StoredData.SaveIntValue( storageKeyForCurrentUnit, 1 );
        }
    }
}
