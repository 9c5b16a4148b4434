/*
 * Runs the battle HUD for the player. Display requests are forwarded to the inherited `view` cast
 * to `BattleGUIView`, and game actions go to the inherited `model` cast to `BattleGUIModel`. Spell
 * and card outcome messages play through four serialized info controllers. Mouse presses are timed
 * so that a short click selects, while holding the button repeatedly requests selection info. Each
 * time the object is enabled, `OnEnable` sets up the model and view and runs `model.initialize()`,
 * so pausing (which disables this object) and resuming goes through the model's resume path.
 */
using UnityEngine;
using System.Collections;

public class BattleGUIController : Controller
{

    [SerializeField]
    private BattleResultsController resultsController;

    /// <summary>
    /// Callback stored by ShowBattleResults; doneFight invokes it at most once and then clears it,
    /// while retryFight clears it without invoking it.
    /// </summary>
    private System.Action doneBattleDelegate;

    [SerializeField]
    private SpellcastInfoController spellcastFail;
    [SerializeField]
    private SpellcastInfoController spellcastSucces;
    [SerializeField]
    private CardcastInfoController  cardcastFail;
    [SerializeField]
    private CardcastInfoController  cardcastSucces;

    [SerializeField]
    private GameObject BattleInputReciver;

    /// <summary>
    /// Seconds the current press has been held; reset only when the next press starts counting, so
    /// after release it keeps the last press's length for PressedForAShortTime.
    /// </summary>
    private float pressedTime;
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    private bool doCountTime;
    private bool isLeftMouseButton;
    private bool isRightMouseButton;
    private bool isMiddleMouseButton;
    /// <summary>
    /// Loop flag for CountPressTime; clearing it ends that coroutine at its next frame check.
    /// </summary>
    private bool shouldCountPressTime;

    /// <summary>
    /// A release before 0.35 s counts as a selection. Because this is below the first info
    /// threshold of 0.4 s, a release between 0.35 s and 0.4 s triggers neither a selection nor
    /// info.
    /// </summary>
    private float shortPressedTime = 0.35f;
    /// <summary>
    /// First held-press threshold; CountPressTime copies it into longPressedTime at the start of
    /// every press.
    /// </summary>
    private float initLongPressedTime = 0.4f;
    /// <summary>
    /// Moving threshold that is raised by 0.1 after each info request, so holding the button fires
    /// info just after 0.4 s, 0.5 s, 0.6 s and so on.
    /// </summary>
    private float longPressedTime = 0.2f;

    public BattleResultsController BattleResults
    {
        get
        {
            return resultsController;
        }
    }

    /// <summary>
    /// This and the two properties below report the buttons that were down when the current press
    /// began; they are not updated while the button is held.
    /// </summary>
    public bool IsLeftMouseButton
    {
        get
        {
            return isLeftMouseButton;
        }
    }

    public bool IsRightMouseButton
    {
        get
        {
            return isRightMouseButton;
        }
    }

    public bool IsMiddleMouseButton
    {
        get
        {
            return isMiddleMouseButton;
        }
    }

    /// <summary>
    /// Remaining fraction of the unit's turn as computed by the model; it runs from 1 down to 0.
    /// </summary>
    public float GetTurnSpeedPercentage(){
        return ((BattleGUIModel) model).GetTurnPerformedPercentage();
    }

    /// <summary>
    /// Starting a coroutine on an inactive object fails in Unity, so the refresh is skipped while
    /// the HUD is inactive.
    /// </summary>
    public void RefreshInput() {

        if ( gameObject.activeSelf ) { 
            StartCoroutine( SwitchInput() );
        }
    }

    /// <summary>
    /// Turns the input receiver off and on again across two frame ends, which makes it run its
    /// disable and enable handling once more.
    /// </summary>
    private IEnumerator SwitchInput() {
        yield return new WaitForEndOfFrame();
        BattleInputReciver.SetActive( false );
        yield return new WaitForEndOfFrame();
        BattleInputReciver.SetActive( true );
    }

    public void enableInputOnly() {
       enable();
    }

    public void enableAfterArrange() {
    }

    /// <summary>
    /// Overwrites any callback left from an earlier call; the callback runs only when doneFight
    /// runs.
    /// </summary>
    public void ShowBattleResults(System.Action OnDone, BattleMaster.BattleResult _result, int _xp)
    {
        doneBattleDelegate = OnDone;
        resultsController.showResults(_result, _xp);
    }

    /// <summary>
    /// Sets up the mage's turn: message, dimmed screen, skip and timeline, spellbook with
    /// animation, and a hidden special button. The tutorial starts last, so the undo, cancel and
    /// pause buttons that it hides stay hidden after this HUD setup.
    /// </summary>
    public void prepareMageBeginStateGUI()
    {
        setMessage(LanguageManager.Instance.getValue("MageTurn"));
        dimScreen();
        enableSkip();
        enableSpellbook( true );
        hideSpecial();
        GameGUIController.Instance.Tutorial.StartTutorial();
    }

    public void forceUnitStackInfoRefresh()
    {
        ((BattleGUIModel)model).ForceRefreshUnitStacks();
    }
    
    public void showCancelAttack()
    {
        ((BattleGUIView)view).showCancel();
    }
    
    public void hideCancelAttack()
    {
        ((BattleGUIView)view).hideCancel();
    }
    
    /// <summary>
    /// Updates both bars before showing them, so they never appear with stale values.
    /// </summary>
    public void setHpMpAndShow(int _hp, int _mp, int _maxHp, int _maxMp)
    {
        ((BattleGUIView)view).setHP(_hp, _maxHp);
        ((BattleGUIView)view).setManna(_mp, _maxMp);
        showMannaAndHP();
    }
    
    public void enableSpellbook( bool playAnimation = false)
    {
        ((BattleGUIView)view).showPlayerEffects( playAnimation );
    }
    
    public void disableSpellbook()
    {
        ((BattleGUIView)view).hidePlayerEffects();
    }
    
    /// <summary>
    /// Also hides the results panel, which is managed separately from the view.
    /// </summary>
    public void hideAll()
    {
        ((BattleGUIView)view).hideAllElements();
        resultsController.hideAll();
    }
    
    public void setMessage(string message)
    {
        ((BattleGUIView)view).setMessage(message);
    }
    
    public void enableSkip()
    {
        ((BattleGUIView)view).showSkipAndTimeline();
    }
    
    public void disableSkip()
    {
        ((BattleGUIView)view).hideSkipAndTimeline();
    }

    /// <summary>
    /// Shows only the skip button, unlike enableSkip which also shows the timeline.
    /// </summary>
    public void enableSkipPossibility() {
        ((BattleGUIView) view).showOnlySkip();
    }

    public void disableSkipPossibility() {
        ((BattleGUIView) view).hideOnlySkip();
    }
    
    public void dimScreen()
    {
        ((BattleGUIView)view).dimBackground();
    }
    
    public void undimScreen()
    {
        ((BattleGUIView)view).undimBackground();
    }

    public void hideMannaAndHP()
    {
        ((BattleGUIView)view).hideMannaAndHP();
    }
    
    public void showMannaAndHP()
    {
        ((BattleGUIView)view).showMannaAndHP();
    }
    
    public void closeBook() {
        ((BattleGUIModel)model).closeBook();
    }
    
    /// <summary>
    /// A null spell is ignored and no message plays; the failure type is passed on unchanged.
    /// </summary>
    public void messageSpellFailed(Spell _spell, SpellcastInfoController.SpellcastInfoType type )
    {
        if(_spell!=null){
            spellcastFail.play(_spell, type);
        }
    }
    
    /// <summary>
    /// Uses the success controller with the Success type; a null spell is ignored.
    /// </summary>
    public void messageSpellSucceeded(Spell _spell)
    {
        if(_spell!=null){
            spellcastSucces.play(_spell, SpellcastInfoController.SpellcastInfoType.Success);
        }
    }
    
    /// <summary>
    /// Card messages have no type argument; null cards are ignored.
    /// </summary>
    public void messageCardFailed(Card _card)
    {
        if(_card!=null){
            cardcastFail.play(_card);
        }
    }
    
    public void messageCardSucceeded(Card _card)
    {
        if(_card!=null){
            cardcastSucces.play(_card);
        }
    }
    
    public void hideSpecial(){
        ((BattleGUIView)view).HideUseSpecial();
    }

    public void showSpecial(){
        ((BattleGUIView)view).ShowUseSpecial();
    }
    
    public void hideUndo(){
        ((BattleGUIView)view).hideUndo();
    }

    public void showUndo() {
        ((BattleGUIView) view).showUndo();
    }
    
    /// <summary>
    /// Hides undo and cancel together; the tutorial calls this on every step.
    /// </summary>
    public void hideUndoAndCancel() {
        ((BattleGUIView) view).hideUndo();
        ((BattleGUIView) view).hideCancel();
    }

    public void hidePause(){
        ((BattleGUIView)view).hidePause();
    }

    public void showArrangeUnitNode () {
        ((BattleGUIView) view).showArrangeUnitNode();
    }

    public void hideArrangeUnitNode() {
        ((BattleGUIView) view).hideArrangeUnitNode();
    }

    public void setRetreatStatus( bool status ) {
        ((BattleGUIView) view).setRetreatStatus( status );
    }

    /// <summary>
    /// Escape opens the pause menu on key release, except while the tutorial is running.
    /// </summary>
    protected virtual void Update(){

        bool isInTutorial = GameGUIController.Instance.Tutorial.IsInTutorial();

        if( !isInTutorial && Input.GetKeyUp( KeyCode.Escape ) ) {
            pause();
        }
    }
    
    /// <summary>
    /// Runs on first enable and again after every pause, since pause disables this object; the
    /// model tells the two cases apart by its pause flag. Results are hidden each time.
    /// </summary>
    private void OnEnable()
    {
        setupModelAndView();
        model.initialize();
        resultsController.gameObject.SetActive(false);
    }
    
    private void retryFight() {
        doneBattleDelegate = null;
        ((BattleGUIModel)model).retry();
    }
    
    /// <summary>
    /// The stored callback runs first and is then cleared. In hot-seat or test games the main menu
    /// loads; otherwise a skip is requested, which the model ignores unless the battle state
    /// machine is waiting for an action.
    /// </summary>
    private void doneFight() {
        if (doneBattleDelegate != null) {
            doneBattleDelegate();
        }

        doneBattleDelegate = null;
        
        if (GameMaster.Instance.HotSeats || GameMaster.Instance.TestGame) {
            GameMaster.Instance.LoadLevel (GameMaster.Instance.GameLevelNames.MainMenu, false);
        } else {
            ((BattleGUIModel)model).skipTurn();
        }
    }

    private void selectBattle()
    {
    }
    
    private void selectPressed()
    {
        StartCountingPressedTime();
    }
    
    private void selectHover()
    {
    }
    
    /// <summary>
    /// A release within 0.35 s processes a selection. Counting stops either way, but pressedTime is
    /// kept until the next press.
    /// </summary>
    private void selectRelease()
    {
        if ( PressedForAShortTime() ) {
            BoardInputController.Instance.processSelection();
        }
        StopCountingPressedTime();
    }
    
    /// <summary>
    /// The model sets its pause flag before this object is disabled; when the object is enabled
    /// again, initialize uses that flag to restore the skip button instead of subscribing again.
    /// </summary>
    private void pause()
    {
        ((BattleGUIModel)model).pauseGame();
        this.disable();
    }

    /// <summary>
    /// Each call starts a new CountPressTime coroutine that keeps running until
    /// StopCountingPressedTime clears the flag.
    /// </summary>
    private void StartCountingPressedTime() {
        shouldCountPressTime = true;
        StartCoroutine( CountPressTime() );
    }
    
    private void StopCountingPressedTime() {
        shouldCountPressTime = false;
    }
    
    /// <summary>
    /// Resets both timers and samples the mouse buttons once, then adds frame time at each frame
    /// end. For example, at 0.016 s per frame, info fires on the first frame above 0.4 s, then
    /// above 0.5 s.
    /// </summary>
    private IEnumerator CountPressTime() {
        pressedTime = 0f;
        longPressedTime = initLongPressedTime;

        isLeftMouseButton = Input.GetMouseButton(0);
        isRightMouseButton = Input.GetMouseButton(1);
        isMiddleMouseButton = Input.GetMouseButton(2);

        while( shouldCountPressTime ) {
            pressedTime += Time.deltaTime;

            // Strict comparison: a press exactly at the threshold does not fire yet.
            if( PressedForALongTime() ) {
                BoardInputController.Instance.processSelectionInfo();

                longPressedTime += 0.1f; 
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private bool PressedForAShortTime() {
        return pressedTime < shortPressedTime;
    }

    private bool PressedForALongTime() {
        return pressedTime > longPressedTime;
    }
    
    private void skip()
    {
        ((BattleGUIModel)model).skipTurn();
    }
    
    private void spells()
    {
        ((BattleGUIModel)model).openSpellbook();
    }
    
    private void nextSpells()
    {
        ((BattleGUIModel)model).nextSpellsPage();
    }
    
    private void showSpells()
    {
        ((BattleGUIModel)model).showActualSpells();
    }
    
    private void showCards()
    {
        ((BattleGUIModel)model).showActualCards();
    }
    
    private void prevSpells()
    {
        ((BattleGUIModel)model).prevSpellsPage();
    }
    
    private void cancelAttack()
    {
        ((BattleGUIModel)model).cancelCurrentAttack();
    }
    
    private void useSpecial()
    {
        ((BattleGUIModel)model).UseSpecial();
    }
    
    private void undoFight()
    {
        ((BattleGUIModel)model).UndoFight();
    }
    
	private void nextUnitArrangeUnit()
	{
		((BattleGUIModel)model).skipActualArrangeUnit();
	}
}
