using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using System.Collections.Generic;

/// <summary>
/// View for <see cref="BattleResultsController"/>.
/// </summary>
public class BattleResultsView : View
{
    [SerializeField]
    [SoundGroup]
    private string famfares;

    private int _lastEarnedStarsCount;

    /// <summary>
    /// Used to add animations and write things. After it's finnished calls whenTextDisplayed coroutine.
    /// </summary>    
    /// <returns>Coroutine iterator.</returns>
    private delegate IEnumerator CoroutineDelegate();

    [SerializeField]
    private UILabel xpLabel;

    [SerializeField]
    private UnityEngine.GameObject[] startSprites;

    [SerializeField]
    private List<GameObject> unitsLostSlots = new List<GameObject>();

    [SerializeField]
    private List<GameObject> unitsDefeatedSlots = new List<GameObject>();

    [SerializeField]
    private List<UISprite> unitsLostSprite = new List<UISprite>();

    [SerializeField]
    private List<UISprite> unitsDefeatedSprite = new List<UISprite>();

    [SerializeField]
    private List<UILabel> unitsLostStacks = new List<UILabel>();

    [SerializeField]
    private List<UILabel> unitDefeatedStacks = new List<UILabel>();

    /// <summary>
    /// XP to step through.
    /// </summary>
    private int _xpToAdd;
    /// <summary>
    /// Currently added xp.
    /// </summary>
    private int _xpAdded;

    [SerializeField]
    private UIFilledSprite xpBar;

    /// <summary>
    /// Level up particle.
    /// </summary>
    [SerializeField]
    private ParticleSystem xpBarFilledParticle;
    private readonly float XP_BAR_FILLING_SPEED = 0.035f;

    // sound played with level up particle
    [SoundGroup]
    [SerializeField]
    private string xpBarFilledSound;

    [SoundGroup]
    [SerializeField]
    private string finishingSound;

    [SerializeField]
    private UILabel levelUILabel;
    [SerializeField]
    private float starsPopupSpeed = 0.5f;
    protected float StarsPopupSpeed
    {
        get
        {
            return starsPopupSpeed;
        }
    }

    private bool isFillBarSoundPlayed = false;
    private bool havePlayerNextLevel = false;
    private CoroutineDelegate whenFamfaresEnds;
    private CoroutineDelegate whenStarsShown;
    private CoroutineDelegate whenXPAdded;

    private void OnEnable()
    {
    }

    void OnDisable()
    {
        // If the view closes before the level-up animation reaches its sound, the sound is still
        // played once here.
        if (havePlayerNextLevel && !isFillBarSoundPlayed)
        {
            MasterAudio.PlaySound(xpBarFilledSound);
        }
    }

    /// <summary>
    /// Sets the xp.
    /// </summary>
    /// <param name="_xp">Xp added.</param>
    public void setXp(int _xp)
    {
        _xpToAdd = _xp;
        _xpAdded = 0;
        int currentPlayersXp = PlayerData.Instance.Stats.XP;

        updateXPLabel();
        updateXPBar(currentPlayersXp);
        updateLevelLabel(LevelUpSettings.Instance.getLevelForXP(currentPlayersXp));
        
        isFillBarSoundPlayed = false;
        havePlayerNextLevel = false;
        // This only decides whether a level-up is pending. addXP plays the level-up sound when it
        // happens.
        if(LevelUpSettings.Instance.getLevelForXP(currentPlayersXp) != LevelUpSettings.Instance.getLevelForXP(currentPlayersXp + _xpToAdd))
        {
            havePlayerNextLevel = true;
        }
    }

    /// <summary>
    /// Sets the result.
    /// </summary>
    /// <param name="_result">Result.</param>
    public void setResult(BattleMaster.BattleResult _result)
    {        
    }

    /// <summary>
    /// Shows the results board.
    /// </summary>
    public void showResultsBoard()
    {
        // The chain runs fanfare, then stars, then XP fill, then the finishing sound. Each step
        // starts the next one when it ends.
        whenFamfaresEnds = showEarnedStars;
        whenStarsShown = addXP;
        whenXPAdded = finnish;

        // The object must be active before StartCoroutine, or the coroutine cannot run.
        this.gameObject.SetActive(true);        
        StartCoroutine(playFamfares());
    }   

    /// <summary>
    /// Hides all stars and stores how many of them were earned.
    /// </summary>
    /// <param name="_stars">Number of earned stars.</param>
    public void setNumerOfStarsEarned(int _stars)
    {
        for (int i = 0; i < startSprites.Length; i++)
        {
            startSprites[i].SetActive(false);
        }
        _lastEarnedStarsCount = _stars;
    }

    /// <summary>
    /// Sets the player units died in battle.
    /// </summary>
    /// <param name="entities">Entities which died.</param>
    public void setUnitsLost(List<BattleResultsModel.BoardEntityStack> entities)
    {
        int count = 0;
        for (int i = 0; i < entities.Count; ++i)
        {            
            // Only stacks that lost units are listed, up to three slots.
            if (entities[i].Stack > 0 && count < 3)
            {
                this.unitsLostSprite[count].spriteName = entities[i].Entity.Properties.NguiSpriteName;
                this.unitsLostStacks[count].text = entities[i].Stack.ToString();
                this.unitsLostSlots[count].SetActive(true);
                count++;
            }
        }

        // hide other units
        for (int i = count; i < this.unitsLostSlots.Count; i++)
        {
            this.unitsLostSlots[i].SetActive(false);            
        }
    }

    /// <summary>
    /// Sets the enemy units died in battle.
    /// </summary>
    /// <param name="entities">Entities which died.</param>
    public void setUnitsDefeated(List<BattleResultsModel.BoardEntityStack> entities)
    {
        int count = 0;
        for (int i = 0; i < entities.Count; ++i)
        {
            // The enemy mage and the player are left out. Only as many stacks as there are
            // defeated-unit slots are listed.
            if (entities[i].Stack > 0 && !entities[i].Entity.isEnemyUnitMage() && !entities[i].Entity.IsPlayer() && count < this.unitsDefeatedSlots.Count)
            {
                this.unitsDefeatedSprite[count].spriteName = entities[i].Entity.Properties.NguiSpriteName;
                this.unitDefeatedStacks[count].text = entities[i].Stack.ToString();
                this.unitsDefeatedSlots[count].SetActive(true);
                count++;
            }
        }

        // hide other units
        for (int i = count; i < this.unitsDefeatedSlots.Count; i++)
        {
            this.unitsDefeatedSlots[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides all the elements on board. Needed for update reason.
    /// </summary>
    public void hideAll()
    {        
        this.gameObject.SetActive(false);
    }

    private IEnumerator playFamfares()
    {
        if(famfares != null)
        {
            PlaySoundResult soundResult = MasterAudio.PlaySound(famfares);
            if(soundResult != null)
            {
                // The wait lasts for the fanfare variation that actually played. Without a result,
                // the next step starts at once.
                yield return new WaitForSeconds(MasterAudio.GetVariationLength(famfares, soundResult.ActingVariation.name));
            }
        }

        if (whenFamfaresEnds != null)
        {
            StartCoroutine(whenFamfaresEnds());
        }
    }

    private IEnumerator showEarnedStars()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(StarsPopupSpeed);

        // _lastEarnedStarsCount must not exceed the number of star sprites.
        for (int i = 0; i < _lastEarnedStarsCount; i++)
        {
            startSprites[i].SetActive(true);
            yield return new WaitForSeconds(StarsPopupSpeed);
        }

        if (whenStarsShown != null)
        {
            StartCoroutine(whenStarsShown());
        }
    }

    private IEnumerator addXP()
    {    
        int _playersXp = PlayerData.Instance.Stats.XP;
        int levelOfXp = LevelUpSettings.Instance.getLevelForXP(_playersXp);
        int xpToTransfer = 0;
        do
        {
            updateXPBar(_playersXp);
            updateXPLabel();
            yield return new WaitForEndOfFrame();
            // The step is the remaining XP times 0.035, plus 1. With 1000 to add, the first step
            // is 36, and later steps shrink toward 1, so the fill eases out. Adding zero XP
            // divides 0 by 0 to NaN; the cast and clamp then end the loop.
            xpToTransfer = (int)(((float)(_xpToAdd - _xpAdded) / (float)_xpToAdd) * _xpToAdd * XP_BAR_FILLING_SPEED + 1);
            // The step is capped at the XP still remaining, and the loop ends once a step of zero
            // is reached.
            xpToTransfer = Mathf.Max(0, Mathf.Min(xpToTransfer, _xpToAdd - _xpAdded));
            _xpAdded += xpToTransfer;
            _playersXp += xpToTransfer;

            // level up
            int newLevelOfXp = LevelUpSettings.Instance.getLevelForXP(_playersXp);
            if (newLevelOfXp != levelOfXp)
            {
                levelOfXp = newLevelOfXp;
                if (xpBarFilledParticle != null)
                {
                    xpBarFilledParticle.Play();
                }
                MasterAudio.PlaySound(xpBarFilledSound);
                updateLevelLabel(levelOfXp);
                // Marking the sound as played here stops OnDisable from playing it a second time.
                isFillBarSoundPlayed = true;
            }
        }
        while (xpToTransfer > 0);

        if (whenXPAdded != null)
        {
            StartCoroutine(whenXPAdded());
        }
    }

    private IEnumerator finnish()
    {
        MasterAudio.PlaySound(finishingSound);
        yield break;
    }

    /// <summary>
    /// Updates xp bar.
    /// </summary>
    /// <param name="_xp">Current player's xp.</param>
    private void updateXPBar(int _xp)
    {
        float currentLevelsXp = _xp;
        float maxLevelXp = currentLevelsXp;

        // At max level, the bar shows xp/xp, which is full. Below max level it shows progress
        // within the current level.
        int levelXP = LevelUpSettings.Instance.getLevelForXP((int)currentLevelsXp);
        if (levelXP < PlayerData.Instance.MaxLevel)
        {
            maxLevelXp = LevelUpSettings.Instance.getNextLevelXP(levelXP + 1);
            float levelStartXp = 0.0f;
            // if it isn't 1st level, get level start xp
            if (levelXP > 0)
            {
                levelStartXp = LevelUpSettings.Instance.getNextLevelXP(levelXP);
            }

            // here we get current_xp and required for next level_xp
            maxLevelXp -= levelStartXp;
            currentLevelsXp -= levelStartXp;
        }

        // If the next-level threshold equals the level start, this divides by zero.
        xpBar.fillAmount = currentLevelsXp / maxLevelXp;
    }

    /// <summary>
    /// Updates the xp label.
    /// </summary>
    private void updateXPLabel()
    {
        xpLabel.text = _xpAdded.ToString();
    }

    private void updateLevelLabel(int level)
    {
        if (null != levelUILabel)
        {
            levelUILabel.text = level.ToString();
        }
        else
        {
            Debug.Log("Cannot updae level label because none has been assigned.");
        }
    }
}
