/*
 * When the player enters in the WORLD_MAP state, starts a fight with the FightNPC on this object,
 * either at once or through a battle popup. The popup path switches to FIGHT_POPUP, sets a shared
 * flag, and subscribes to the popup's attack and retreat events. Either event unsubscribes,
 * returns to WORLD_MAP and clears the flag. Both paths make the nearest enemy patrol wait and push
 * the player back.
 */
using UnityEngine;
using System.Collections;

public class FightTrigger : MapTrigger
{
    public float TimeToHoldPatroling
    {
        get
        {
            return timeToHoldPatroling;
        }
    }

    [SerializeField]
    private bool hideRetreat;

    [SerializeField]
    private bool startImmediate;

    [SerializeField]
    private float timeToHoldPatroling = 3f;

    /// <summary>
    /// Static, so it is shared by all fight triggers. While a popup is open, entering any other
    /// fight trigger is ignored.
    /// </summary>
    static bool isShowingBattle = false;

    protected override void playerEntered(GameObject _player)
    {
        if (GameMaster.Instance.CurrentGameState != GameMaster.GameState.WORLD_MAP)
        {
            return;
        }

        FightNPC fightNPC = base.GetComponent<FightNPC>();
        if (isShowingBattle || fightNPC == null)
        {
            return;
        }

        if (!startImmediate)
        {
            GameMaster.Instance.SetGameState(GameMaster.GameState.FIGHT_POPUP);
            TextPopperSpawner.Instance.DestroyAll();
            isShowingBattle = true;
            GameGUIController.Instance.BattlePopup.OnAttack += PopupClosed;
            GameGUIController.Instance.BattlePopup.OnRetreat += PopupClosed;
        }

        SearchForPatrollingNPCAndDisable();

        ShiftBackPlayer(_player);

        StartCoroutine(showBattlePopup(fightNPC));
    }

    IEnumerator showBattlePopup(FightNPC _npc)
    {
        // Delays starting the fight or popup to the end of the frame in which the player was
        // pushed back.
        yield return new WaitForEndOfFrame();
        if (startImmediate)
        {
            _npc.startFight(hideRetreat);
        }
        else
        {
            _npc.showBattlePopup(hideRetreat);
        }
    }

    void PopupClosed()
    {
        GameGUIController.Instance.BattlePopup.OnAttack -= PopupClosed;
        GameGUIController.Instance.BattlePopup.OnRetreat -= PopupClosed;
        GameMaster.Instance.SetGameState(GameMaster.GameState.WORLD_MAP);
        SearchForPatrollingNPCAndDisable();
        isShowingBattle = false;
    }
   
    /// <summary>
    /// Climbs toward the root and makes the first non-root object that has an enemy attribute wait.
    /// The root itself is never matched, so the loop ends without effect when only the root carries
    /// one.
    /// </summary>
    private void SearchForPatrollingNPCAndDisable()
    {
        Transform t = this.transform;
        while (t != null)
        {
            if (t.parent != null && t.GetComponent<DynamicEnemyAttribute>() != null)
            {
                t.GetComponentInChildren<DynamicEnemyAttribute>().Wait(timeToHoldPatroling);
                break;
            }
            else
            {
                t = t.parent;
            }
        }
    }
    
}
