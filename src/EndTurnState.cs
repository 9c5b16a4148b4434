/*
 * Ends a turn. StateBegin opens a window in which CatchSelectedUnit keeps any unit reported to it.
 * It also starts a coroutine on BattleMaster that pauses the turn timer, refreshes the living
 * units and waits through each mage's shield-removal animation. The coroutine then selects the
 * next unit, closes the window and hands the last caught unit to the current battle state's
 * handleUnitSelection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndTurnState : BaseTurnState {


	private BoardEntity _entityToPass;
	private bool _catchUnit;
	
	public EndTurnState(BaseBattleState _battleState) : base(_battleState) { 

	}
	
	public override void StateBegin()
	{
		_catchUnit = true;
		BattleMaster.Instance.StartCoroutine(ProcessEndTurn());
		CameraManager.Instance.endActionCamera(false);
	}
	
    public override bool CatchSelectedUnit(BoardEntity _entity)
    {
        if (_catchUnit)
        {
            _entityToPass = _entity;
            return true;
        }
        return false;
    }
    
	IEnumerator ProcessEndTurn () {
		BattleMaster.Instance.TurnTimeController.Pause();
        BattleMaster.Instance.UnitsController.UpdateAliveUnits();
        
        // Each wait lasts that mage's shield animation time. It is 0 when the side has no mage or
        // UpdateCanBeAttacked returns false. The player shield goes first, then the enemy shield,
        // each followed by an end-of-frame wait.
        yield return new WaitForSeconds(UpdatePlayerMageShield());
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(UpdateEnemyMageShield());
        yield return new WaitForEndOfFrame();

		BattleMaster.Instance.UnitsController.selectNextUnit();
		_catchUnit = false;
        BattleMaster.Instance.BattleFSM.CurrentBattleState.handleUnitSelection(_entityToPass);
	}

    private float UpdatePlayerMageShield() {
        float result = 0f;
        // Like the enemy mage, the player mage may be missing (a side with no mage).
        Mage playerMage = BattleMaster.Instance.UnitsController.getPlayerMage();
		if (null != playerMage && playerMage.UpdateCanBeAttacked()) {
            result = StartTakingoffShield(playerMage);
        }
        return result;
    }

    private float UpdateEnemyMageShield() {
        float result = 0f;
        Mage enemyMage = BattleMaster.Instance.UnitsController.getEnemyMage();
        if (null != enemyMage && enemyMage.UpdateCanBeAttacked()) {
            result = StartTakingoffShield(enemyMage);
        }  
        return result;
    }

    private float StartTakingoffShield(Mage mage) {
        // The 0.05f default is returned when the mage has no MageShieldVisualsController.
        float animTime = 0.05f;
        if (null != mage.GetComponent<MageShieldVisualsController>()) {            
            MageShieldVisualsController mageShieldController = mage.GetComponent<MageShieldVisualsController>();
            animTime = mageShieldController.EstimateAnimationTime;
            mageShieldController.ShowShieldRemoving();
        }   
        return animTime;
    }
}
