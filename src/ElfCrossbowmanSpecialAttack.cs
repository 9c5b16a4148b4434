/*
 * Runs the Elf Crossbowman area shot. BeginSpecial reads the area size from settings and shows the
 * whole board, so IsFieldRequired asks for a tile. ProcessTileSelection outlines the area around
 * that tile, frames it with a static camera and spawns a PopAreaBubblesQTE there. HandleFinishQTE
 * turns the QTE value into arrows, shoots the enemies standing inside the area and fires any
 * leftover arrows at area tiles. It then queues a SKIP, which ProcessAction answers with false.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SharpUnit;

/**
 * ElfCrossbowmanSpecialAttack class.
 */
public class ElfCrossbowmanSpecialAttack : IEntitySpecialAttack {
    /// True if Elf Crossbowman special is in execution.
    private bool inSpecial;

    /// True if Elf Crossbowman special has been used.
    private bool specialUsed;

    /// True if Elf Crossbowman should wait for board tile selection.
    private bool waitForTile;

    /// True if special is ended.
    private bool specialEnded;

    /// Area where Elf Crossbowman will can shoot.
    private Vector2 shotArea = new Vector2(3.0f, 3.0f);

    /// PopAreaBubblesQTE.
    private PopAreaBubblesQTE qte;

    /// Target node.
    private BoardNode targetNode;

    /// Elf Crossbowman entity.
    private BoardEntity owner;

    /// List of nodes in the area.
    private List<BoardNode> area;

    /// List of enemies in the area.
    private List<BoardEntity> enemies;


    /**
     * @see IEntitySpecialAttack.IsInSpecial()
     */
    public bool IsInSpecial() {
        return this.inSpecial;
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
        this.owner = _owner;
        this.inSpecial = true;
        this.specialUsed = true;
        this.shotArea = new Vector2(SpecialsSettings.Instance.areaBubblesQTE.X, SpecialsSettings.Instance.areaBubblesQTE.Y);
        this.waitForTile = true;

        BoardField.Instance.ShowWholeField();
        EntityMarksController.Instance.hideAllUnitsMarks();
    }


    /**
     * @see IEntitySpecialAttack.CancelSpecial()
     */
    public void CancelSpecial() {
        this.inSpecial = false;
        this.enemies = null;
        this.area = null;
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
        // A tile outside the board gives null and leaves waitForTile set, so another tile can be
        // chosen.
        BoardNode targetNode = BoardField.Instance.TryGetNodeAt(_tile);

        if (targetNode != null) {
            this.waitForTile = false;
            this.targetNode = targetNode;

            BoardField.Instance.HideWholeField();
            // Centres the area on the tile: a 3x3 area at (5,4) starts at (4,3). With an even size
            // such as 4, the area spans two tiles before the chosen one and one after.
            this.area = BoardField.Instance.ShowField(_tile - new Vector2(Mathf.FloorToInt(this.shotArea.x / 2), Mathf.FloorToInt(this.shotArea.y / 2)), this.shotArea);

            int cameraSide = 1;

            // Tiles past half the board width mirror the camera to the other side. A 3x3 area puts
            // the camera 3.6 units across, 4 up and 3.6 back from the tile.
            if (_tile.x > BattleSettings.Instance.size.x / 2) {
                cameraSide = -1;
            } 

            CameraManager.Instance.FightCamera.customStaticCamera(targetNode.VisualRepresentation.transform, new Vector3(cameraSide * shotArea.x * 1.2f, 4.0f, -shotArea.y * 1.2f));

            this.CreateQTE();
        }

        return true;
    }


    /**
     * @see IEntitySpecialAttack.ProcessAction()
     */
    public bool ProcessAction(Action _action) {
        // SKIP returns false only after the shot has been resolved; before that every action
        // returns true.
        if (this.specialEnded == true) {
            if (_action == Action.SKIP) {
                return false;
            }
        }

        return true;
    }


    /**
     * @see IEntitySpecialAttack.ProcessEnemySelection()
     */
    public bool ProcessEnemySelection(BoardEntity _entity) {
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
        return false;
    }


    /**
     * @see IEntitySpecialAttack.IsFieldRequired()
     */
    public bool IsFieldRequired() {
        return this.waitForTile;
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

        this.qte = tempGameObject.AddComponent<PopAreaBubblesQTE>();
        this.qte.SetCenterPosition(this.targetNode.VisualRepresentation.transform.position);
        this.qte.OnFinish += this.HandleFinishQTE;
        tempGameObject.transform.position = this.targetNode.VisualRepresentation.transform.position;
    }


    /**
     * Handles finishing QTE.
     */
    private void HandleFinishQTE(IQTEResult _result) {
        CameraManager.Instance.FightCamera.endCustomStaticCam();

        // The result must be a ValueQTEResult; its value is the number of arrows.
        int piercing = (_result as ValueQTEResult).IntValue;
        BoardField.Instance.HideWholeField();

        List<BoardEntity> tempEnemies = BattleMaster.Instance.UnitsController.getEnemiesOfEntity(this.owner);
        this.enemies = new List<BoardEntity>();

        // Keeps enemies whose board position equals a UNIT node of the shown area. Allies in the
        // area are never added, because only the owner's enemies are checked.
        for (int i = 0; i < this.area.Count; ++i) {
            if (this.area[i].NodeState == BoardNodeState.UNIT) {
                for (int j = 0; j < tempEnemies.Count; ++j) {
                    if ((int)tempEnemies[j].Properties.BoardPosition.x == this.area[i].X) {
                        if ((int)tempEnemies[j].Properties.BoardPosition.y == this.area[i].Y) {
                            this.enemies.Add(tempEnemies[j]);
                        }
                    }
                }
            }
        }

        (this.owner as ElfCrossbowman).HpDowngradeMultiplier = SpecialsSettings.Instance.ElfCrossbowmanHpDowngrade;
        this.owner.GetComponent<BoardEntitySounds>().PlaySpecialAttackSound();

        GameGUIController.Instance.BattleGUI.setMessage(String.Format(this.owner.Properties.SpecialsDescription.getLocalizedBattleMessage(), piercing));

        if (piercing > 0) {
            int enemy = 0;
            int freeShot = 0;
            List<BoardEntity> enemiesToFirstShoot = new List<BoardEntity>();

            // The loop runs once per point, so enemies shot plus free arrows always add up to the
            // QTE value.
            while (piercing > 0) {
                // The integer Range(0, 1) excludes its upper bound and returns 0, so enemies are
                // taken first and free arrows follow only once all are added. For example, 5
                // points with 2 enemies and 9 nodes hit both enemies and shoot at nodes 0, 1 and
                // 2.
                if (UnityEngine.Random.Range(0, 1) == 0 && this.enemies.Count > 0 && enemy < this.enemies.Count) {
                    enemiesToFirstShoot.Add(this.enemies[enemy]);
                    ++enemy;
                } else {
                    (this.owner as ElfCrossbowman).ShotFreeArrow((this.area[freeShot].VisualRepresentation.transform.position - this.owner.transform.position) * UnityEngine.Random.Range(1.2f, 1.8f), this.area[freeShot].VisualRepresentation.transform);
                    // Free arrows cycle through the area nodes, wrapping back to the first after
                    // the last.
                    freeShot = (freeShot + 1) % this.area.Count;
                }

                --piercing;
            }

            (this.owner as ElfCrossbowman).PerformMultipleAttack(enemiesToFirstShoot);
            // The SKIP follows after 3 seconds when arrows were fired, and after 1 second when the
            // QTE gave 0.
            BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 3.0f);
        } else {
            BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1.0f);
        }

        // From here ProcessAction answers SKIP with false. The HP multiplier set before the attack
        // is put back to 1 right after.
        this.specialEnded = true;
        (this.owner as ElfCrossbowman).HpDowngradeMultiplier = 1.0f;
        SpecialAttackAchievements.Instance.Update(BoardEntityType.ElfCrossbowman);
    }

}
