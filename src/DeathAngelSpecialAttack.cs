/*
 * Runs the Death Angel special in two steps. BeginSpecial hides the board and spawns a
 * ConnectAppearingPointsQTE on a new GameObject, and its OnFinish hands a point count to
 * HandleFinishQTE. Too few points cancels the special and queues a SKIP. Otherwise the enemies are
 * marked, with the first enemy mage removed, and waitForUnit makes IsUnitRequired true.
 * ProcessEnemySelection then turns the points into a panic duration in turns, pushes it onto the
 * chosen enemy and queues a SKIP.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SharpUnit;

/**
 * DeathAngelSpecialAttack class.
 */
public class DeathAngelSpecialAttack : IEntitySpecialAttack {
    /// True if Death Angel special is in execution.
    private bool isInSpecial;

    /// True if Death Angel special has been used.
    private bool specialUsed;

    /// True if Death Angel should wait for a chosen unit.
    private bool waitForUnit;

    /// Death Angel entity.
    private BoardEntity owner;

    /// QTE.
    private ConnectAppearingPointsQTE qte;

    /// Result in turns.
    private int resultTurns;


    /**
     * @see IEntitySpecialAttack.IsInSpecial()
     */
    public bool IsInSpecial() {
        return this.isInSpecial;
    }


    /**
     * @see IEntitySpecialAttack.SpecialUsed()
     */
    public bool SpecialUsed() {
        return this.specialUsed;
    }


    /**
     * @see IEntitySpecialAttack.IsSpecialValid()
     */
    public bool IsSpecialValid() {
        return true;
    }


    /**
     * @see IEntitySpecialAttack.BeginSpecial()
     */
    public void BeginSpecial(BoardEntity _owner, List<BoardEntity> targets = null) {
        this.isInSpecial = true;
        // specialUsed stays true after CancelSpecial and TurnEnd, which only clear isInSpecial.
        this.specialUsed = true;

        this.owner = _owner;
        BoardField.Instance.HideWholeField();

        this.CreateQTE();
    }


    /**
     * @see IEntitySpecialAttack.CancelSpecial()
     */
    public void CancelSpecial() {
        this.isInSpecial = false;
        this.qte = null;
    }


    /**
     * @see IEntitySpecialAttack.TurnBegin()
     */
    public void TurnBegin() {
    }


    /**
     * @see IEntitySpecialAttack.TurnEnd()
     */
    public void TurnEnd() {
        this.isInSpecial = false;
    }


    /**
     * @see IEntitySpecialAttack.ProcessTileSelection()
     */
    public bool ProcessTileSelection(Vector2 _tile) {
        return true;
    }


    /**
     * @see IEntitySpecialAttack.ProcessAction()
     */
    public bool ProcessAction(Action _action) {
        // A SKIP while the QTE runs stops it and cancels the special. The method returns false for
        // SKIP and true for every other action.
        if (_action == Action.SKIP) {
            if (this.qte != null) {
                this.qte.Terminate();
            }

            this.CancelSpecial();

            return false;
        }

        return true;
    }


    /**
     * @see IEntitySpecialAttack.ProcessEnemySelection()
     */
    public bool ProcessEnemySelection(BoardEntity _entity) {
        // Without a pending unit choice the selection is refused with false. While waiting, any
        // enemy is accepted, because the marked list is not kept for a membership check.
        if (this.waitForUnit) {
            this.waitForUnit = false;

            EntityMarksController.Instance.hideAllUnitsMarks();
            // Divides the points by the minimum, scales by the maximum duration, then lowers the
            // result by one twentieth per stacked unit. For example, 12 points, a minimum of 6, a
            // maximum of 3 turns and 5 stacked units give 12/6*3*0.75 = 4.5, which truncates to 4
            // and clamps to 3. At 20 or more stacked units the factor is zero or below, and the
            // clamp gives 1.
            this.resultTurns = Mathf.Clamp((int)((float)this.resultTurns / (float)SpecialsSettings.Instance.DeathAngelMinPointsRequired * SpecialsSettings.Instance.DeathAngelMaxTurnDuration * (1.0f - (_entity.Properties.getCurrentStackedUnits() / 20.0f))), 1, SpecialsSettings.Instance.DeathAngelMaxTurnDuration);
            GameGUIController.Instance.BattleGUI.setMessage(String.Format(this.owner.Properties.SpecialsDescription.getLocalizedBattleMessage(), LanguageManager.Instance.getValue(_entity.Properties.Name), this.resultTurns));

            _entity.AddTemporaryEffect(SpecialsSettings.Instance.appearingPointsQTE.PanicParticleEffect);
            _entity.Properties.PushQTEBonus(new TurnActionQTEResult(new PanicTurnDescription(), this.resultTurns));
            BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1.0f);
        } else {
            return false;
        }

        return true;
    }


    /**
     * @see IEntitySpecialAttack.ProcessPlayerSelection()
     */
    public bool ProcessPlayerSelection(BoardEntity _entity) {
        return true;
    }


    /**
     * @see IEntitySpecialAttack.IsUnitRequired()
     */
    public bool IsUnitRequired() {
        return this.waitForUnit;
    }


    /**
     * @see IEntitySpecialAttack.IsFieldRequired()
     */
    public bool IsFieldRequired() {
        return false;
    }


    /**
     * @see IEntitySpecialAttack.IsActionRequired()
     */
    public bool IsActionRequired() {
        return false;
    }


    /**
     * Creates QTE.
     */
    private void CreateQTE() {
        GameObject tempGameObject = new GameObject("QTE");

        this.qte = tempGameObject.AddComponent<ConnectAppearingPointsQTE>();
        this.qte.OnFinish += this.HandleFinishQTE;
    }


    /**
     * Handles ConnectAppearingPointsQTE finishing.
     */
    private void HandleFinishQTE(IQTEResult _result) {
        // The result must be a ValueQTEResult; any other type makes the as-cast null.
        this.resultTurns = (_result as ValueQTEResult).IntValue;

        if (this.resultTurns < SpecialsSettings.Instance.DeathAngelMinPointsRequired) {
            this.CancelSpecial();
            BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1.0f);
            return;
        }

        List<BoardEntity> enemies = BattleMaster.Instance.UnitsController.getEnemiesOfEntity(this.owner);

        // Removes only the first enemy mage found, so it is never marked. The break also stops the
        // loop right after RemoveAt shifts the list.
        for (int i = 0; i < enemies.Count; ++i) {
            if (enemies[i].isEnemyUnitMage()) {
                enemies.RemoveAt(i);
                break;
            }
        }

        EntityMarksController.Instance.markSpecials(enemies);
        this.owner.GetComponent<BoardEntitySounds>().PlaySpecialAttackSound();
        // From here IsUnitRequired returns true until ProcessEnemySelection consumes the choice.
        this.waitForUnit = true;
        SpecialAttackAchievements.Instance.Update(BoardEntityType.DeathAngel);
    }

}
