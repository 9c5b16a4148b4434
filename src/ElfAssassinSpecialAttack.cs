/*
 * Runs the Elf Assassin special across two turns. In the first turn, a DoubleCircleQTE spawned at
 * the owner reports a percentage, which becomes an attack bonus, and every enemy is marked. The
 * chosen enemy is stored, then the owner fades out and is parked on the player mage's tile. The
 * SKIP that follows clears isFirstPart, so the next TurnBegin places the owner beside the target
 * and queues ATTACK, or sends it back when the target is dead or unreachable. ProcessAction then
 * fades the owner in and performs the attack, and a later SKIP cancels the special.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SharpUnit;

/**
 * ElfAssassinSpecialAttack class.
 */
public class ElfAssassinSpecialAttack : IEntitySpecialAttack {
    /// True if Elf Assassin special is in execution.
    private bool isInSpecial;

    /// True if Elf Assassin special has been used.
    private bool specialUsed;

    /// True if Elf Assassin should wait for a chosen unit.
    private bool waitForUnit;

    /// True if special part is finished.
    private bool partFinished;

    /// True when Elf Assassin is hidding.
    private bool hidding;

    /// True if QTE should start first part.
    private bool isFirstPart = true;

    /// Elf Assassin entity.
    private BoardEntity owner;

    /// QTE.
    private DoubleCircleQTE qte;

    /// List of enemies to attack.
    private List<BoardEntity> enemies;

    /// Target to attack.
    private BoardEntity target;

    /// Base position of Elf Assassin.
    private Vector2 basePosition;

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
     * Is Elf Assassin hidding?
     */
    public bool IsHidding() {
        return this.hidding;
    }


    /**
     * @see IEntitySpecialAttack.BeginSpecial()
     */
    public void BeginSpecial(BoardEntity _owner, List<BoardEntity> targets = null) {
        this.isInSpecial = true;
        this.specialUsed = true;
        this.owner = _owner;

        this.CreateQTE();
    }


    /**
     * @see IEntitySpecialAttack.CancelSpecial()
     */
    public void CancelSpecial() {
        this.isInSpecial = false;
        this.hidding = false;

        if (this.enemies != null) {
            this.enemies.Clear();
            this.enemies = null;
        }
    }


    /**
     * @see IEntitySpecialAttack.TurnBegin()
     */
    public void TurnBegin() {
        // Only the second part does work here; during the first turn isFirstPart is still true.
        if (this.isFirstPart == false) {
            BoardField.Instance.HideWholeField();

            // A missing or dead target ends the special: the owner returns to its starting tile,
            // fades in, and the SKIP is queued at once.
            if (this.target == null || this.target.Properties.HP <= 0) {
                this.owner.setTilePosition(this.basePosition);
                (this.owner as ElfAssassin).FadeIn(null);
                this.CancelSpecial();

                BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1.0f);
            } else {
                BoardNode dest = null;
                List<BoardNode> walkableArea = BoardField.Instance.GetWalkableArea(this.target);

                // When a non-mage target has no second walkable node, the attack is abandoned. The
                // owner goes back to basePosition; if that tile is taken, it goes to a free node
                // around basePosition, else around the player mage, else to basePosition anyway.
                if (walkableArea.Count <= 1 && this.target.isEnemyUnitMage() == false) {
                    BoardNode center;

                    if (BoardField.Instance.GetNodeState((int)this.basePosition.x, (int)this.basePosition.y) != BoardNodeState.FREE) {
                        center = BoardField.Instance.TryGetEmptyNodeAround(this.basePosition);

                        if (center == null) {
                            center = BoardField.Instance.TryGetEmptyNodeAround(BattleMaster.Instance.UnitsController.getPlayerMage().Properties.BoardPosition);
                        }

                        this.owner.setTilePosition(center != null ? new Vector2(center.X, center.Y) : this.basePosition);
                    } else {
                        this.owner.setTilePosition(this.basePosition);
                    }

                    (this.owner as ElfAssassin).FadeIn(
                        delegate() {
                            // Runs once the fade-in ends. SetNodes is applied to the player mage's
                            // 1x1 tile, where the hidden owner was parked, before the turn is
                            // skipped.
                            BoardField.Instance.SetNodes(BattleMaster.Instance.UnitsController.getPlayerMage().Properties.BoardPosition, Vector2.one);
                            BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1.0f);
                        }
                    );
                    return;
                } else if (walkableArea.Count <= 1) {
                    // Reached only for an enemy mage target with at most one walkable node. An
                    // empty node around the mage is used only when its distance to the mage, both
                    // taken as 1x1, is 0; otherwise the owner returns to basePosition.
                    BoardNode center = BoardField.Instance.TryGetEmptyNodeAround(this.target.Properties.BoardPosition);

                    if (center != null && BattleCalculator.GetDistanceBetweenEntities(new Vector2(center.X, center.Y), Vector2.one, this.target.Properties.BoardPosition, Vector2.one) == 0) {
                        dest = center;
                    } else {
                        this.owner.setTilePosition(this.basePosition);

                        (this.owner as ElfAssassin).FadeIn(
                            delegate() {
                                BoardField.Instance.SetNodes(BattleMaster.Instance.UnitsController.getPlayerMage().Properties.BoardPosition, Vector2.one);
                                BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1.0f);
                            }
                        );

                        return;
                    }
                } else {
                    // In every other case the second node of the target's walkable area is the
                    // destination.
                    dest = walkableArea[1];
                }

                this.owner.setTilePosition(new Vector2(dest.X, dest.Y));
                // The queued ATTACK comes back through ProcessAction, which performs the actual
                // hit.
                BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.ATTACK, 1.0f);
            }
        }
    }


    /**
     * @see IEntitySpecialAttack.TurnEnd()
     */
    public void TurnEnd() {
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
        if (_action == Action.SKIP) {
            // In the first part, a SKIP either closes that part once a target was picked
            // (partFinished) or, before that, aborts the QTE and the whole special.
            if (this.isFirstPart) {
                if (this.partFinished) {
                    this.isFirstPart = false;

                    // Clearing isFirstPart here makes the next TurnBegin run the second part.
                    return false;
                } else {
                    if (this.qte != null) {
                        this.qte.Terminate();
                    }

                    this.CancelSpecial();
                    BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1.0f);
                }
            } else {
                this.CancelSpecial();

                return false;
            }

            // Only reached on the abort path, since the other SKIP branches return early.
            this.partFinished = false;
        } else if (_action == Action.ATTACK) {
            if (this.isFirstPart == false) {
                // SetBeginTurnField receives the tile the owner started from, not the tile it
                // attacks from.
                this.owner.Properties.SetBeginTurnField(this.basePosition);
                (this.owner as ElfAssassin).FadeIn(
                    delegate() {
                        BoardField.Instance.SetNodes(BattleMaster.Instance.UnitsController.getPlayerMage().Properties.BoardPosition, Vector2.one);
                        // The attack runs only after the fade-in finishes.
                        BoardEntityActionPerformer.AttackEntity(this.owner, this.target);
                    }
                );
            }
        }

        return true;
    }


    /**
     * @see IEntitySpecialAttack.ProcessEnemySelection()
     */
    public bool ProcessEnemySelection(BoardEntity _entity) {
        if (this.waitForUnit) {
            // Only enemies marked by OnQTEFinished are accepted; any other pick returns true
            // without changing state.
            if (this.enemies.Contains(_entity)) {
                this.waitForUnit = false;
                this.hidding = true;
                this.target = _entity;
                this.owner.AddTemporaryEffect(SpecialsSettings.Instance.doubleCircleQTE.SpecialParticleEffect);
                // basePosition is read before the fade-out moves the owner, so it holds the tile
                // the special started on.
                this.basePosition = this.owner.Properties.BoardPosition;

                (this.owner as ElfAssassin).FadeOut(
                    delegate() {
                        Vector2 target = BattleMaster.Instance.UnitsController.getPlayerMage().Properties.BoardPosition;
                        this.owner.setTilePosition(target);
                        // After the owner is set on the player mage's tile, its model is shifted 5
                        // world units down while hidden.
                        this.owner.transform.position -= Vector3.up * 5.0f;

                        BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1.0f);
                    }
                );

                EntityMarksController.Instance.hideAllUnitsMarks();
                // partFinished makes the SKIP queued by the fade-out callback advance to the
                // second part instead of cancelling.
                this.partFinished = true;
            }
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
        return true;
    }


    /**
     * Creates QTE.
     */
    private void CreateQTE() {
        GameObject tempGameObject = new GameObject("QTE");

        this.qte = tempGameObject.AddComponent<DoubleCircleQTE>();
        this.qte.OnFinish += this.OnQTEFinished;
        tempGameObject.transform.position = this.owner.transform.position;
    }


    /**
     * Result QTE.
     */
    private void OnQTEFinished(IQTEResult _result) {
        // The bonus is the QTE fraction scaled by ElfAssassinSpecialMultiplier; the result must be
        // a PercentageQTEResult.
        this.owner.Properties.PushQTEBonus(new PercentageQTEResult((_result as PercentageQTEResult).Percentage * SpecialsSettings.Instance.ElfAssassinSpecialMultiplier, 1));
        this.owner.GetComponent<BoardEntitySounds>().PlaySpecialAttackSound();

        float percentage = (_result as PercentageQTEResult).Percentage * 100.0f;
        // Truncates the shown value: a fraction of 0.876 becomes 87.6 and then 87.
        percentage = (int)percentage;
        GameGUIController.Instance.BattleGUI.setMessage(String.Format(this.owner.Properties.SpecialsDescription.getLocalizedBattleMessage(), LanguageManager.Instance.getValue(this.owner.Properties.Name), percentage));

        // No enemy mage is filtered out here, so every enemy becomes a valid pick.
        this.enemies = BattleMaster.Instance.UnitsController.getEnemiesOfEntity(this.owner);
        EntityMarksController.Instance.markSpecials(this.enemies);
        this.waitForUnit = true;
        SpecialAttackAchievements.Instance.Update(BoardEntityType.ElfAssassin);
    }

}
