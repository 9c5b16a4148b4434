/*
 * Links a world NPC to a battle: when its dialogue ends it shows the battle popup, and on attack
 * it listens for the fight result so outcome handlers on the same object can run. setDialogueOwner
 * must come before setupEndNotification, which hooks DialogueEnd only when both the owner and the
 * fight properties are set. startFight skips the popup and goes straight into the fight.
 * FightEnded and ReturnToWorldMap unsubscribe themselves when they run.
 */
using UnityEngine;
using System;

public class FightNPC : MonoBehaviour
{
    [SerializeField]
    private GameObject battleArena;

    private BattleTerrain battleArenaTerrain;

    [SerializeField]
    private FightPropertiesNPC fightProperties;

    [SerializeField]
    [Range(0, 10)]
    private int maxMapElementsToGenerate;

    private Dialogue dialogueOwner;

    private System.Action notifyEnd;

    [SerializeField]
    private bool hideRetreat;

    public FightPropertiesNPC FightProperties
    {
        get
        {
            return fightProperties;
        }
    }

    public int MaxMapElementsToGenerate
    {
        get
        {
            return maxMapElementsToGenerate;
        }
    }

    /// <summary>
    /// Fetches BattleTerrain from the arena object on first access and caches it.
    /// </summary>
    public BattleTerrain BattleTerrain
    {
        get
        {
            if (null == battleArenaTerrain)
            {
                battleArenaTerrain = battleArena.GetComponent<BattleTerrain>();
            }
            return battleArenaTerrain;
        }
    }

    public void setDialogueOwner(Dialogue _dialogue)
    {
        dialogueOwner = _dialogue;
    }

    public void setupEndNotification(System.Action endNotifyAction)
    {
        if (fightProperties != null && dialogueOwner != null)
        {
            // Removing before adding keeps the handler from being attached twice when this is
            // called again.
            dialogueOwner.DialogueEnd -= dialogueEnd;
            dialogueOwner.DialogueEnd += dialogueEnd;
            notifyEnd = endNotifyAction;
        }
        else
        {
            Debug.LogWarning("Fight properties on " + gameObject.name + " not set or fight began not from game.");
        }
    }

    /// <summary>
    /// Both subscriptions are removed by their own handlers once the fight ends and once play
    /// returns to the world map.
    /// </summary>
    public void startFight(bool hideRetreat = false)
    {
        GameMaster.Instance.StartFight(battleArena, fightProperties, maxMapElementsToGenerate, hideRetreat);
        GameMaster.Instance.OnFightEnded += FightEnded;
        GameMaster.Instance.OnReturnToWorldAfterFight += ReturnToWorldMap;
    }

    /// <summary>
    /// Whichever of Attacking or Retreat runs removes both popup handlers.
    /// </summary>
    public void showBattlePopup(bool hideRetreat = false)
    {
        GameGUIController.Instance.BattlePopup.setupAndShow(this, battleArena, hideRetreat);
        GameGUIController.Instance.BattlePopup.OnAttack += Attacking;
        GameGUIController.Instance.BattlePopup.OnRetreat += Retreat;
    }

    private void dialogueEnd()
    {
        // Runs the stored callback once and clears it, so a later dialogue end doesn't repeat it.
        if (notifyEnd != null)
        {
            notifyEnd();
            notifyEnd = null;
        }
        // If the popup is already up or a dialogue is still running, leave the state as it is and
        // show nothing.
        if (GameMaster.Instance.GetGameState() == GameMaster.GameState.FIGHT_POPUP || GameMaster.Instance.GetGameState() == GameMaster.GameState.DIALOGUE)
        {
            return;
        }
        GameMaster.Instance.SetGameState(GameMaster.GameState.FIGHT_POPUP);
        TextPopperSpawner.Instance.DestroyAll();
        FightTrigger fightTrigger = this.gameObject.GetComponent<FightTrigger>();
        if (null != fightTrigger)
        {
            // Pushes the player back through this object's FightTrigger, if it has one, before the
            // popup appears.
            fightTrigger.ShiftBackPlayer(null);
        }
        // Uses the inspector field hideRetreat, not the parameter of startFight.
        showBattlePopup(hideRetreat);
    }

    private void Retreat()
    {
        GameMaster.Instance.SetGameState(GameMaster.GameState.WORLD_MAP);
        GameGUIController.Instance.BattlePopup.OnAttack -= Attacking;
        GameGUIController.Instance.BattlePopup.OnRetreat -= Retreat;
    }

    private void Attacking()
    {
        // Fight result handlers are attached only on attack; a retreat returns to the world map
        // without them.
        GameMaster.Instance.SetGameState(GameMaster.GameState.FIGHT);
        GameGUIController.Instance.BattlePopup.OnAttack -= Attacking;
        GameGUIController.Instance.BattlePopup.OnRetreat -= Retreat;
        GameMaster.Instance.OnFightEnded += FightEnded;
        GameMaster.Instance.OnReturnToWorldAfterFight += ReturnToWorldMap;
    }

    private void FightEnded(BattleMaster.BattleResult _result)
    {
        GameMaster.Instance.OnFightEnded -= FightEnded;
        FightOutcomesHolder outcomesHolder = this.gameObject.GetComponent<FightOutcomesHolder>();
        if (outcomesHolder != null)
        {
            // Outcomes get true only for WON; any other result counts as a loss.
            outcomesHolder.ProcessOutcomes(_result == BattleMaster.BattleResult.WON);
        }
    }

    private void ReturnToWorldMap(BattleMaster.BattleResult _result)
    {
        GameMaster.Instance.OnReturnToWorldAfterFight -= ReturnToWorldMap;

        FightOutcomesHolder outcomesHolder = this.gameObject.GetComponent<FightOutcomesHolder>();
        if (outcomesHolder != null)
        {
            // Second outcome pass, run when play returns to the world map, separate from the pass
            // in FightEnded.
            outcomesHolder.LateProcessOutcomes(_result == BattleMaster.BattleResult.WON);
        }
    }
}
