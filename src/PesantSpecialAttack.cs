using System;
using System.Collections.Generic;

using UnityEngine;

using SharpUnit;

/**
 * PesantSpecialAttack class.
 */
public class PesantSpecialAttack : IEntitySpecialAttack {
    /// True if Pesant special is in execution.
    private bool inSpecial;

    /// True if Pesant special has been used.
    private bool specialUsed;

    /// True if Pesant should wait for a chosen unit.
    private bool waitForAlly;

    /// BouncyCircelQTE.
    private BouncyCircleQTE qte;

    /// Pesant entity.
    private BoardEntity owner;

    /// Target to buff.
    private BoardEntity target;

    /// IQTEResult.
    private IQTEResult result;

    /// List of allies units.
    private List<BoardEntity> allies;


    /**
     * @see IEntitySpecialAttack.IsInSpecial()
     */
    public bool IsInSpecial() {
        return this.inSpecial;
    }


    /**
     * Begins Pesant special attack.
     */
    // Starting a special attack pesant have to wait for target selection.
    public void BeginSpecial(BoardEntity _owner, List<BoardEntity> targets = null) {
        // The special counts as used from the start, even if it is cancelled before the QTE.
        this.inSpecial = true;
        this.specialUsed = true;
        this.owner = _owner;
        this.waitForAlly = true;

        BoardField.Instance.HideWholeField();
        EntityMarksController.Instance.hideAllUnitsMarks();

        this.allies = BattleMaster.Instance.UnitsController.getPlayerUnits();

        // The first unit for which IsPlayer() is true is dropped from the list, so it is never
        // offered as a buff target.
        for (int i = 0; i < this.allies.Count; ++i) {
            if (this.allies[i].IsPlayer()) {
                this.allies.RemoveAt(i);
                break;
            }
        }

        EntityMarksController.Instance.markSpecials(this.allies);
    }


    /**
     * Cancels Pesant special attack.
     */
    public void CancelSpecial() {
        this.inSpecial = false;
        // A cancelled special still stays used. Cancelling never gives the special back.
        this.specialUsed = true;
        this.waitForAlly = false;

        // A running QTE is terminated and dropped, so its finish handler cannot apply a buff after
        // the cancel.
        if (this.qte != null) {
            this.qte.Terminate();
            this.qte = null;
        }
    }


    /**
     * @see IEntitySpecialAttack.IsSpecialValid()
     */
    public bool IsSpecialValid() {
        return true;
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
        this.CancelSpecial();
    }


    /**
     * @see IEntitySpecialAttack.ProcessTileSelection()
     */
    public bool ProcessTileSelection(Vector2 _tile) {
        // Tile clicks are always refused, because this special only targets units.
        return false;
    }


    /**
     * @see IEntitySpecialAttack.ProcessEnemySelection()
     */
    public bool ProcessEnemySelection(BoardEntity _entity) {
        return true;
    }


    /**
     * @see IEntitySpecialAttack.SpecialUsed()
     */
    public bool SpecialUsed() {
        return this.specialUsed;
    }


    /**
     * @see IEntitySpecialAttack.ProcessAction()
     */
    public bool ProcessAction(Action _action) {
        if (_action == Action.SKIP) {
            // SKIP always leaves the special, whether or not the QTE has run.
            return false;
        }

        return true;
    }


    /**
     * @see IEntitySpecialAttack.ProcessPlayerSelection()
     */
    // Special target marking!
    public bool ProcessPlayerSelection(BoardEntity _entity) {
        // Only one ally pick is accepted, and only from the marked list. Later clicks return
        // false.
        if (this.waitForAlly && this.allies.Contains(_entity)) {
            this.waitForAlly = false;
            this.target = _entity;
            EntityMarksController.Instance.hideAllUnitsMarks();
            // Only the chosen ally stays marked while the QTE runs.
            EntityMarksController.Instance.markSpecials(new List<BoardEntity> { this.target });

            this.CreateQTE();
        } else {
            return false;
        }

        return true;
    }


    /**
     * @see IEntitySpecialAttack.IsUnitRequired()
     */
    // Pesant wait for unit selection by the player.
    public bool IsUnitRequired() {
        return this.waitForAlly;
    }


    /**
     * @see IEntitySpecialAttack.IsFieldRequired()
     */
    // Pesant do not wait for board field selection.
    public bool IsFieldRequired() {
        return false;
    }


    /**
     * @see IEntitySpecialAttack.IsActionRequired()
     */
    public bool IsActionRequired() {
        return true;
    }


    /**
     * Creates QTE.
     */
    private void CreateQTE() {
        GameObject tempGameObject = new GameObject("QTE");

        this.qte = tempGameObject.AddComponent<BouncyCircleQTE>();
        this.qte.OnFinish += this.HandleFinishQTE;
        // The QTE is placed at the chosen ally, so a target must already be set before it is
        // created.
        tempGameObject.transform.position = this.target.transform.position;
    }


    /**
     * Handles BouncyCircleQTE finishing.
     */
    private void HandleFinishQTE(IQTEResult _result) {
        float percentage = (_result as PercentageQTEResult).Percentage * 100.0f;
        percentage = (int)percentage;
        this.waitForAlly = false;
        // The chosen ally gets the QTE percentage scaled by the Peasant multiplier, lasting 1 use.
        this.target.Properties.PushQTEBonus(new PercentageQTEResult((_result as PercentageQTEResult).Percentage * SpecialsSettings.Instance.PeasantSpecialResultMultiplier, 1));
        this.target.AddTemporaryEffect(SpecialsSettings.Instance.circleQTE.SpecialParticleEffect);
        this.owner.GetComponent<BoardEntitySounds>().PlaySpecialAttackSound();
        EntityMarksController.Instance.hideAllUnitsMarks();

        // Skip is disabled so the player cannot interrupt the 3-second delay before the turn ends.
        GameGUIController.Instance.BattleGUI.disableSkip();
        GameGUIController.Instance.BattleGUI.setMessage(String.Format(this.owner.Properties.SpecialsDescription.getLocalizedBattleMessage(), LanguageManager.Instance.getValue(this.target.Properties.Name), percentage));

        BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 3.0f);
        SpecialAttackAchievements.Instance.Update(BoardEntityType.Pesant);
    }
}
