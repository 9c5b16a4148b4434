/*
 * Runs the prologue tutorial as a numbered state machine. Each step shows a hint object, arms a
 * TutorialInput button or event with the next step, and increments `state`. The steps are: open
 * book (1), pick spell (2), cast (3), target chosen through EntitySelected (4), a cast action
 * through ProcessAction (5), and two info panels (6, 7) before a skip (8). A later StartTutorial
 * call while the tutorial is running prompts the player to cast a spell (9). The return to the
 * world then brings a level-up, the character card and the stats, after which the tutorial ends. A
 * screen-wide input blocker is switched on and off between steps, and UpdateGUI hides undo, cancel
 * and pause on every step and every frame once `state` is above 1.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityExtentions;

public class TutorialController : MonoBehaviour {

    private bool inTutorial;

    [SerializeField]
    private TutorialInput openSpellbookButton;
    [SerializeField]
    private GameObject closeSpellbookButton;
    [SerializeField]
    private GameObject showSpellbookArrow;

    [SerializeField]
    private TutorialInput pickSpellButton;
    [SerializeField]
    private GameObject showPickSpell;

    [SerializeField]
    private GameObject showRepeatSpell;

    [SerializeField]
    private GameObject pickTarget;

    [SerializeField]
    private GameObject screenInputReciver;

    [SerializeField]
    private GameObject spellcastInfo;
    [SerializeField]
    private TutorialInput spellcastInfoButton;

    [SerializeField]
    private GameObject castSpeedInfo;
    [SerializeField]
    private TutorialInput castSpeedInfoButton;

    [SerializeField]
    private GameObject castOwnSpell;
    [SerializeField]
    private TutorialInput CastOwnSpellButton;

    [SerializeField]
    private TutorialInput openCharacterCard;
    [SerializeField]
    private GameObject showOpenCharacterCard;
    
    [SerializeField]
    private TutorialInput[] statsInputs;
    [SerializeField]
    private GameObject statsInfo;

    [SoundGroup]
    [SerializeField]
    private string levelUpSound;

    /// <summary>
    /// Stored as 1 after the level-up step; once it is set, StartTutorial never starts the tutorial
    /// again.
    /// </summary>
    public static readonly string TUTORIAL_PLAYED = "TUTORIAL_PLAYED";
    private string LevelUpSound { 
        get { return levelUpSound; }
    }
    private float LevelUpSoundDelay {
        get { return 0.5f; }
    }

    /// <summary>
    /// Step counter; 0 at start and 1 right after the first step is shown.
    /// </summary>
    private int state;

    public bool IsInTutorial(){
        return inTutorial;
    }

    /// <summary>
    /// Activates this object first, if needed, so the blocker can be shown.
    /// </summary>
    public void EnableInputBlocker() {
        if(!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }
        screenInputReciver.SetActive(true);
    }

    public void DisableInputBlocker() {
        screenInputReciver.SetActive(false);
    }

    public void StartTutorial() {
        bool isLevelTutorial = GameMaster.Instance.IsCurrentlyAPrologueLevel();
        bool playedFirstTutorial = StoredData.HasKey(TUTORIAL_PLAYED) && StoredData.LoadIntValue(TUTORIAL_PLAYED) == 1;

        // Outside a prologue level, or after the tutorial was completed, surrender is allowed and
        // nothing else happens.
        if(!isLevelTutorial || playedFirstTutorial) {
            BattleMaster.Instance.AcceptsSurrender = true;
            inTutorial = false;
        }
        else {
            // A repeat call while the tutorial is running shows the cast-own-spell prompt instead
            // of restarting.
            if(inTutorial){
                castOwnSpell.SetActive(true);
                CastOwnSpellButton.Activate(CastOwnSpell);
            }
            else {
                state = 0;
                inTutorial = true;
                BattleMaster.Instance.AcceptsSurrender = false;

                //lockGameUIs
                gameObject.SetActive(true);
                SpellsController.Instance.disable();
                CameraManager.Instance.disableCameraDrag();
                ShowSpellbookOpen();
                UpdateGUI();
            }
        }
    }

    public void TerminateTutorial() {
        EndTutorial();
        DisableInputBlocker();
    }

    private void ShowSpellbookOpen() {
        EnableInputBlocker();
        showSpellbookArrow.SetActive(true);
        closeSpellbookButton.SetActive(false);
        openSpellbookButton.Activate(ShowPickSpell);
        state++;
        UpdateGUI();
    }

    private void ShowPickSpell() {
        showSpellbookArrow.SetActive(false);
        showPickSpell.SetActive(true);
        pickSpellButton.Activate(RepeatSpell);
        state++;
        UpdateGUI();
    }

    private void RepeatSpell() {
        showPickSpell.SetActive(false);
        showRepeatSpell.SetActive(true);

        SpellsController.Instance.enable();
        // Advances on the next cast spell; PickTarget removes the handler, so it fires once.
        SpellsController.Instance.OnSpellCasted += PickTarget;
        state++;
        UpdateGUI();
    }

    private void PickTarget(Spell _spell) {
        showRepeatSpell.SetActive(false);
        SpellsController.Instance.OnSpellCasted -= PickTarget;

        pickTarget.SetActive(true);
        DisableInputBlocker();
        state++;
        UpdateGUI();
    }

    public void EntitySelected() {
        // Acts only at state 4, which PickTarget sets; other selections are ignored.
        if (!inTutorial || state != 4) {
            return;
        }

        pickTarget.SetActive(false);
        EnableInputBlocker();
        state++;
        UpdateGUI();
    }

    private void SpellCastedInfo() {
        CameraManager.Instance.endActionCamera(true);
        // Nearly freezes the game while the info panels show; CloseSpellTimeInfo restores 1.
        Time.timeScale = 0.001f;
        CameraManager.Instance.disableCameraDrag();
        spellcastInfo.SetActive(true);
        spellcastInfoButton.Activate(SpellTimeInfo);

        state++;
        UpdateGUI();
    }

    private void SpellTimeInfo() {
        spellcastInfo.SetActive(false);
        CameraManager.Instance.disableCameraDrag();
        castSpeedInfo.SetActive(true);
        castSpeedInfoButton.Activate(CloseSpellTimeInfo);

        state++;
        UpdateGUI();
    }

    private void CloseSpellTimeInfo() {
		castSpeedInfo.SetActive(false);
        CameraManager.Instance.disableCameraDrag();
        Time.timeScale = 1f;
        // Queues a skip for the player's mage and lifts the blocker one second later.
        ActionsQueuer.Instance.addAction(new NextStateAfterAction(BattleMaster.Instance.UnitsController.getPlayerMage(), Action.SKIP));
        this.Delay(() => { DisableInputBlocker(); }, 1f);
        state++;
        UpdateGUI();
    }

    private void CastOwnSpell() {
        castOwnSpell.SetActive(false);

        // Removing before adding keeps at most one subscription if this runs again.
        GameMaster.Instance.OnReturnToWorldAfterFight -= LevelUpPopup;
        GameMaster.Instance.OnReturnToWorldAfterFight += LevelUpPopup;

        UpdateGUI();
        state++;
    }

    /// <summary>
    /// One-shot: it unsubscribes itself, then starts the level-up and plays the sound after a 0.5 s
    /// delay.
    /// </summary>
    private void LevelUpPopup(BattleMaster.BattleResult _result){
        GameMaster.Instance.OnReturnToWorldAfterFight -= LevelUpPopup;
        UpdateGUI();
        StartCoroutine(incrementLevel());
        MasterAudio.PlaySound(LevelUpSound, 1f, null, LevelUpSoundDelay);
    }
    

    private IEnumerator incrementLevel() {
        // Waits one frame before granting the level.
        yield return null;
        PlayerData.Instance.autoAddXpToNextLevel();
        StoredData.SaveIntValue(TUTORIAL_PLAYED, 1);
        DisableInputBlocker();
        // The character card prompt waits until all popups, including the level-up popup, are
        // closed.
        GameGUIController.Instance.Popup.getPopupModel().OnAllPopupsClosed += ShowOpenCard;
        UpdateGUI();
    }

    private void ShowOpenCard(){
        GameGUIController.Instance.Popup.getPopupModel().OnAllPopupsClosed -= ShowOpenCard;
        openCharacterCard.Activate(ShowCard);
        showOpenCharacterCard.SetActive(true);
        EnableInputBlocker();
        GameMaster.Instance.DisablePlayerController(false);
        GameGUIController.Instance.HUD.gameObject.SetActive(true);
        UpdateGUI();
    }

    private void ShowCard() {
        showOpenCharacterCard.SetActive(false);
        GameGUIController.Instance.Popup.closePopup();
        GameMaster.Instance.DisablePlayerController(false);
        GameGUIController.Instance.HUD.gameObject.SetActive(false);
        UpdateGUI();
        // Any stat input ends the tutorial; EndTutorial then deactivates all of them.
        foreach (TutorialInput t in statsInputs) {
            t.Activate(EndTutorial);
        }
        statsInfo.SetActive(true);
    }

    public bool ProcessAction(Action _action){
        if(_action == Action.CAST && inTutorial) {
            // At state 5 the cast triggers the info panels; earlier states return true and later
            // states return false. Any other action, or a call outside the tutorial, returns
            // false.
            if (state == 5) {
                SpellCastedInfo();
            }
            else if( state > 5 ) {
                return false;
            }
            return true;
        }
        return false;
    }

    void Update(){
        if(state > 1  && inTutorial){
            UpdateGUI();
        }
    }

    /// <summary>
    /// Restores the close-book button and hides the stats, then defers the rest to
    /// HidePlayerCardAfter.
    /// </summary>
    private void EndTutorial(){
        foreach (TutorialInput t in statsInputs) {
            t.Deactivate();
        }
        closeSpellbookButton.SetActive(true);
        statsInfo.SetActive(false);
        StartCoroutine(HidePlayerCardAfter());

        UpdateGUI();
    }

    private void UpdateGUI(){
        BattleGUIController controller = GameGUIController.Instance.BattleGUI;
        controller.hideUndoAndCancel();
        controller.hidePause();
    }

    /// <summary>
    /// Waits ten frame ends, hides the card, restores the HUD and player control, and clears the
    /// running flag only at the very end.
    /// </summary>
    private IEnumerator HidePlayerCardAfter(){
        int count = 10;
        for (int i = 0; i < count; i++) {
            yield return new WaitForEndOfFrame();
        }

        statsInfo.SetActive(false);
        GameGUIController.Instance.CharacterCardGUI.gameObject.SetActive(false);
        GameGUIController.Instance.HUD.gameObject.SetActive(true);
        GameMaster.Instance.DisablePlayerController(false);
        yield return null;

        DisableInputBlocker();
        GameMaster.Instance.EnablePlayerController(true);
        inTutorial = false;    
    }

    void OnDisable(){
    }
}
