using UnityEngine;

/// <summary>
/// View for <see cref="BattleGUIController"/>.
/// </summary>
public class BattleGUIView : View
{
    /// <summary>
    /// For dimming the screen.
    /// </summary>
    [SerializeField]
    private TweenAlpha dimmingBackgroundAlpha;

    /// <summary>
    /// The spells object.
    /// </summary>
    [SerializeField]
    private GameObject spellsObject;

    /// <summary>
    /// Used to dim or highlight the spell, depending on if is spell castable or not.
    /// </summary>
    [SerializeField]
    private TweenColor spellsObjectColorTween;

    /// <summary>
    /// Used to dim or highlight the spell, depending on if is spell castable or not.
    /// </summary>
    [SerializeField]
    private TweenScale spellsObjectScaleTween;

    /// <summary>
    /// The pause object.
    /// </summary>
    [SerializeField]
    private GameObject pauseObject;

    /// <summary>
    /// The skip object.
    /// </summary>
    [SerializeField]
    private GameObject skipObject;

    /// <summary>
    /// The book object.
    /// </summary>
    [SerializeField]
    private GameObject bookObject;

    /// <summary>
    /// Spells node.
    /// </summary>
    [SerializeField]
    private GameObject spellsNode;

    /// <summary>
    /// Cards node.
    /// </summary>
    [SerializeField]
    private GameObject cardsNode;

    /// <summary>
    /// The text bar.
    /// </summary>
    [SerializeField]
    private GameObject textBar;

    /// <summary>
    /// The cancel attack button.
    /// </summary>
    [SerializeField]
    private GameObject cancelAttack;

    /// <summary>
    /// Use special object.
    /// </summary>
    [SerializeField]
    private GameObject useSpecialObject;

    /// <summary>
    /// The undo fight button.
    /// </summary>
    [SerializeField]
    private GameObject undoFightObject;

    /// <summary>
    /// The timeline object.
    /// </summary>
    [SerializeField]
    private GameObject timelineObject;

    /// <summary>
    /// The timeline progress bar.
    /// </summary>
    [SerializeField]
    private UIFilledSprite timeline;

    /// <summary>
    /// The manna object.
    /// </summary>
    [SerializeField]
    private GameObject mannaObject;

    /// <summary>
    /// The manna label.
    /// </summary>
    [SerializeField]
    private UILabel mannaLabel;

    /// <summary>
    /// The mana back fill progress bar.
    /// </summary>
    [SerializeField]
    private UISprite manaBackFill;

    /// <summary>
    /// The spellbook manna label.
    /// </summary>
    [SerializeField]
    private UILabel spellbookMannaLabel;

    /// <summary>
    /// The hp object.
    /// </summary>
    [SerializeField]
    private GameObject hpObject;

    /// <summary>
    /// The hp label.
    /// </summary>
    [SerializeField]
    private UILabel hpLabel;

    /// <summary>
    /// The hp back fill progress bar.
    /// </summary>
    [SerializeField]
    private UISprite hpBackFill;

    /// <summary>
    /// The spellbook hp label.
    /// </summary>
    [SerializeField]
    private UILabel spellbookHpLabel;

    /// <summary>
    /// The message label.
    /// </summary>
    [SerializeField]
    private UILabel messageLabel;

    /// <summary>
    /// Spells bookmark.
    /// </summary>
    [SerializeField]
    private GameObject spellsBookmark;

    /// <summary>
    /// Cards bookmark.
    /// </summary>
    [SerializeField]
    private GameObject cardsBookmark;

    /// <summary>
    /// Button for arranging units at battle start.
    /// </summary>
    [SerializeField]
    private GameObject arrangeUnitNode;

    /// <summary>
    /// Flag to force hide retreat.
    /// </summary>
    private bool forceHideRetreat;    

    /// <summary>
    /// Check if spell node is visible. 
    /// </summary>
    public bool SpellInBookVisible
    {
        get
        {
            return this.spellsNode.activeSelf;
        }
    }

    /// <summary>
    /// Check if cards node is visible. 
    /// </summary>
    public bool CardInBookVisible
    {
        get
        {
            return this.cardsNode.activeSelf;
        }
    }

    /// <summary>
    /// Shows the use special.
    /// </summary>
    public void ShowUseSpecial()
    {
        this.useSpecialObject.SetActive(true);
    }

    /// <summary>
    /// Hides the use special.
    /// </summary>
    public void HideUseSpecial()
    {
        this.useSpecialObject.SetActive(false);
    }

    /// <summary>
    /// Shows cancel button.
    /// </summary>
    public void showCancel()
    {
        this.cancelAttack.SetActive(true);
    }

    /// <summary>
    /// Hides cancel button.
    /// </summary>
    public void hideCancel()
    {
        this.cancelAttack.SetActive(false); 
    }

    /// <summary>
    /// Hides undo fight.
    /// </summary>
    public void hideUndo()
    {
        this.undoFightObject.SetActive(false);
    }

    /// <summary>
    /// Shows undo fight.
    /// </summary>
    public void showUndo()
    {
        // The forced-hide flag set by setRetreatStatus overrides every show request, so retreat
        // stays hidden for the whole fight once it is set.
        if(!this.forceHideRetreat) { this.undoFightObject.SetActive(true); }
        else this.undoFightObject.SetActive(false);
    }

    /// <summary>
    /// Hides pause button.
    /// </summary>
    public void hidePause()
    {
        this.pauseObject.SetActive(false);
    }    

    /// <summary>
    /// Shows pause button.
    /// </summary>
    public void showPause()
    {
        this.pauseObject.SetActive(true);
    }    

    /// <summary>
    /// Shows spell book with spells.
    /// </summary>
    public void showBookWithSpells()
    {
        this.bookObject.SetActive(true);
        this.spellsNode.SetActive(true);
        this.cardsNode.SetActive(false);
    }  

    /// <summary>
    /// Shows spell book with cards.
    /// </summary>
    public void showBookWithCards()
    {
        this.bookObject.SetActive(true);
        this.cardsNode.SetActive(true);
        this.spellsNode.SetActive(false);
    }

    /// <summary>
    /// Hides spell book and spells/cards nodes.
    /// </summary>
    public void hideBook()
    {
        this.bookObject.SetActive(false);
        this.spellsNode.SetActive(false);
        this.cardsNode.SetActive(false);
    }

    /// <summary>
    /// Dims battle background.
    /// </summary>
    public void dimBackground()
    {
        this.dimmingBackgroundAlpha.Play(true);
    }

    /// <summary>
    /// Undims battle backgroung.
    /// </summary>
    public void undimBackground()
    {
        this.dimmingBackgroundAlpha.Play(false);
    }

    /// <summary>
    /// Shows player effects objects.
    /// </summary>
    /// <param name="playAnimation">Play highlight animation for spell book button.</param>
    public void showPlayerEffects(bool playAnimation = false)
    {
        showBookButton(playAnimation);
    }

    /// <summary>
    /// Hides player effects objects.
    /// </summary>
    public void hidePlayerEffects()
    {
        hideBookButton();
    }

    /// <summary>
    /// Shows spell book button.
    /// </summary>
    /// <param name="playAnimation">Play highlight animation for spell book button.</param>
    public void showBookButton(bool playAnimation = false)
    {
        this.spellsObject.SetActive(true);
        if (playAnimation)
        {
            this.spellsObjectColorTween.enabled = true;
            // PingPong makes the tweens loop back and forth for as long as the button is
            // highlighted. hideBookButton sets them back to Once.
            this.spellsObjectColorTween.style = UITweener.Style.PingPong;

            this.spellsObjectScaleTween.enabled = true;
            this.spellsObjectScaleTween.style = UITweener.Style.PingPong;
        }
    }    

    /// <summary>
    /// Hides spell book button.
    /// </summary>
    public void hideBookButton()
    {
        this.spellsObject.SetActive(false);

        // The tweens are disabled, set back to Once, and played in reverse, so the button returns
        // to its start colour and scale. Without this, the next show would begin from a mid-pulse
        // state.
        this.spellsObjectColorTween.enabled = false;
        this.spellsObjectColorTween.style = UITweener.Style.Once;
        this.spellsObjectColorTween.Play(false);

        this.spellsObjectScaleTween.enabled = false;
        this.spellsObjectScaleTween.style = UITweener.Style.Once;
        this.spellsObjectScaleTween.Play(false);
    }

    /// <summary>
    /// Shows skip button and timeline.
    /// </summary>
    public void showSkipAndTimeline()
    {
        this.skipObject.SetActive(true);
        this.timelineObject.SetActive(true);
        (this.model as BattleGUIModel).enableTimeCounting();
    }

    /// <summary>
    /// Hides skip button and timeline.
    /// </summary>
    public void hideSkipAndTimeline()
    {
        this.skipObject.SetActive(false);
        this.timelineObject.SetActive(false);
        (this.model as BattleGUIModel).disableTimeCounting();
    }

    /// <summary>
    /// Shows skip button.
    /// </summary>
    public void showOnlySkip()
    {
        (this.model as BattleGUIModel).enableTimeCounting();
    }

    /// <summary>
    /// Hides skip button.
    /// </summary>
    public void hideOnlySkip()
    {
        (this.model as BattleGUIModel).disableTimeCounting();
    }

    /// <summary>
    /// Shows pause and undo buttons.
    /// </summary>
    public void showPauseAndUndo()
    {
        // The undo button is only touched when surrender is accepted, so the action camera never
        // re-shows a retreat that this battle does not offer.
        if (BattleMaster.Instance.AcceptsSurrender)
        {
            showUndo();
        }
        showPause();
    }

    /// <summary>
    /// Hides pause and undo buttons.
    /// </summary>
    public void hidePauseAndUndo()
    {
        if (BattleMaster.Instance.AcceptsSurrender)
        {
            hideUndo();
        }
        hidePause();
    }

    /// <summary>
    /// Setups bookmarks.
    /// </summary>
    public void setupBookmarks()
    {        
        this.spellsBookmark.SetActive(true);
        this.cardsBookmark.SetActive(true);        
    }

    /// <summary>
    /// Shows manna and hp objects.
    /// </summary>
    public void showMannaAndHP()
    {
        this.mannaObject.SetActive(true);
        this.hpObject.SetActive(true);
        this.manaBackFill.gameObject.SetActive(true);
        this.hpBackFill.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides manna and hp objects.
    /// </summary>
    public void hideMannaAndHP()
    {
        this.mannaObject.SetActive(false);
        this.hpObject.SetActive(false);
        this.manaBackFill.gameObject.SetActive(false);
        this.hpBackFill.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets timeline value.
    /// </summary>
    /// <param name="_value">Value to set.</param>
    public void setTimeline(float _value)
    {
        if (this.timeline != null)
        {
            this.timeline.fillAmount = _value;
        }
    }

    /// <summary>
    /// Sets the hp.
    /// </summary>
    /// <param name="_hp">new HP value.</param>
    /// <param name="_maxHp">Max hp.</param>
    public void setHP(int _hp, int _maxHp)
    {
        this.hpLabel.text = _hp.ToString();
        this.spellbookHpLabel.text = _hp.ToString();
        // A max of zero divides to NaN or infinity in the fill amount; callers must pass a
        // positive maximum.
        this.hpBackFill.fillAmount = (float)_hp / (float)_maxHp;
    }

    /// <summary>
    /// Sets the mana.
    /// </summary>
    /// <param name="_manna">new manna value.</param>
    /// <param name="_maxMana">Max manna.</param>
    public void setManna(int _manna, int _maxMana)
    {
        this.mannaLabel.text = _manna.ToString();
        this.spellbookMannaLabel.text = _manna.ToString();
        // Same rule as setHP: the max must be positive. For example, 30 of 120 mana gives a fill
        // of 0.25.
        this.manaBackFill.fillAmount = (float)_manna / (float)_maxMana;
    }

    /// <summary>
    /// Sets the battle message.
    /// </summary>
    /// <param name="message">Message.</param>
    public void setMessage(string message)
    {
        if (this.messageLabel != null)
        {
            this.messageLabel.text = message;

            // The coroutine is stopped by its name, so it must also be started by name here, or
            // the older timer would clear the new message early.
            this.StopCoroutine("clearMessageAsync");
            // A coroutine cannot start on an inactive object, so the clear timer is only started
            // while the battle GUI is shown.
            if (GameGUIController.Instance.BattleGUI.gameObject.activeSelf)
            {
                this.StartCoroutine("clearMessageAsync");
            }
        }
    }

    /// <summary>
    /// Clears the battle message.
    /// </summary>
    public void clearMessage()
    {
        if (this.messageLabel != null)
        {
            this.messageLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Hides all elements.
    /// </summary>
    public void hideAllElements()
    {
        setAllElementsActive(false);
    }

    /// <summary>
    /// Shows all elements.
    /// </summary>
    public void showAllElements()
    {
        setAllElementsActive(true);        
    }

    /// <summary>
    /// Shows the arrange unit node.
    /// </summary>
    public void showArrangeUnitNode()
    {
        this.arrangeUnitNode.SetActive(true);
    }

    /// <summary>
    /// Hides the arrange unit node.
    /// </summary>
    public void hideArrangeUnitNode()
    {
        this.arrangeUnitNode.SetActive(false);
    }

    /// <summary>
    /// Sets retreat status.
    /// </summary>
    /// <param name="status"> </param>
    public void setRetreatStatus(bool status)
    {
        this.forceHideRetreat = status;
    }

    /// <summary>
    /// Implementation of <see cref="View.initializeView"/>.
    /// </summary>
    public override void initializeView()
    {
        // The book button and dimming are shown only when the player's mage has the current turn.
        // Any other unit's turn starts with the screen undimmed.
        if (BattleMaster.Instance.UnitsController.getCurrentUnit() == BattleMaster.Instance.UnitsController.getPlayerMage())
        {
            showBookButton(false);
            dimBackground();
        }
        else
        {
            hideBookButton();
            undimBackground();
        }
        showPause();
        this.textBar.SetActive(true);
        // showUndo still respects forceHideRetreat, so this call cannot bring back a retreat that
        // was hidden.
        showUndo();
        hideSkipAndTimeline();
        showMannaAndHP();
        hideCancel();
        // This runs after every element is set, although refreshView is empty here.
        refreshView();
    }

    /// <summary>
    /// Implementation of <see cref="View.refreshView"/>.
    /// </summary>
    public override void refreshView()
    {
    }

    /// <summary>
    /// Clears battle message afer some timeout.
    /// </summary>
    private System.Collections.IEnumerator clearMessageAsync()
    {
        // Messages disappear three seconds after the last setMessage call.
        yield return new WaitForSeconds(3.0f);
        this.clearMessage();        
    }

    /// <summary>      
    /// OnEnable is called when the object becomes enabled and active.
    /// </summary>  
    private void OnEnable()
    {        
        // Each handler added here is removed in OnDisable. Without the removal, the delegates
        // would keep a disabled view alive and call into it.
        CameraManager.Instance.OnActionCameraStart += this.hidePauseAndUndo;
        CameraManager.Instance.OnActionCameraEnd += this.showPauseAndUndo;
        CameraManager.Instance.OnActionCameraStart += this.hideSkipAndTimeline;
        CameraManager.Instance.OnActionCameraEnd += this.showSkipAndTimeline;

        // subscribe to change mage property changes
        if (GameMaster.Instance.Player != null)
        {
            PlayerMage mage = GameMaster.Instance.Player.GetComponent<PlayerMage>();
            mage.MageProperties.OnHpChanged += this.setHP;
            mage.MageProperties.OnMpChanged += this.setManna;
            // Labels are filled once at enable because the change events only fire on later
            // changes. HP is measured against BaseUnitHP as its maximum.
            setHP(mage.MageProperties.HP, mage.MageProperties.BaseUnitHP);
            setManna(mage.MageProperties.MP, mage.MageProperties.MPMax);
        }
    }

    /// <summary>
    /// This plays the dim tween forward, resets it to its start value and disables it, so the
    /// screen is left in the tween's undimmed starting state.
    /// </summary>
    public void EnsureScreenIsUndimmedCorrectly ()
    {
        // for some reason sometimes dimming doesn't work
        dimmingBackgroundAlpha.Play(true);
        // Reset returns the tween to its start value. Disabling it afterwards stops it from
        // advancing from there.
        dimmingBackgroundAlpha.Reset();
        dimmingBackgroundAlpha.enabled = false;
    }

    /// <summary>
    /// This function is called when the behaviour becomes disabled or inactive.
    /// </summary>
    private void OnDisable()
    {
        // for some reason sometimes dimming doesn't work
        EnsureScreenIsUndimmedCorrectly();

        CameraManager.Instance.OnActionCameraStart -= this.hidePauseAndUndo;
        CameraManager.Instance.OnActionCameraEnd -= this.showPauseAndUndo;
        CameraManager.Instance.OnActionCameraStart -= this.hideSkipAndTimeline;
        CameraManager.Instance.OnActionCameraEnd -= this.showSkipAndTimeline;        

        // unsubscribe from change mage property changes
        if (GameMaster.Instance.Player != null)
        {
            PlayerMage mage = GameMaster.Instance.Player.GetComponent<PlayerMage>();
            mage.MageProperties.OnHpChanged -= this.setHP;
            mage.MageProperties.OnMpChanged -= this.setManna;
        }        
    }    

    /// <summary>
    /// Sets the all elements active.
    /// </summary>
    /// <param name="_active">Should setup elements as active or not.</param>
    private void setAllElementsActive(bool _active)
    {
        if (_active)
        {
            this.showBookButton(false);
        }
        else
        {
            hideBookButton();
        }

        this.pauseObject.SetActive(_active);
        this.skipObject.SetActive(_active);
        this.bookObject.SetActive(_active);
        this.textBar.SetActive(_active);
        this.timelineObject.SetActive(_active);
        this.hpObject.SetActive(_active);
        this.mannaObject.SetActive(_active);
        this.cancelAttack.SetActive(_active);
        this.manaBackFill.gameObject.SetActive(_active);
        this.hpBackFill.gameObject.SetActive(_active);
        // useSpecialObject is only ever hidden here. Showing all elements leaves it as it was,
        // because it only appears through ShowUseSpecial.
        if (!_active)
        {
            this.useSpecialObject.SetActive(_active);
        }        
        if(!this.forceHideRetreat) { this.undoFightObject.SetActive(_active); }
        else this.undoFightObject.SetActive(false);           
    }    
}
