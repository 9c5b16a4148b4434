/*
 * Holds the two sides of a battle, orders all their units into one turn queue by dexterity, and
 * walks that queue turn by turn. After the side lists are handed in and setUnitsQueue builds the
 * queue, selectNextUnit advances currentUnit, marks the unit, tells the battle FSM and counts a
 * new round each time the index wraps to 0. updateAliveUnits drops dead units from the queue and
 * side lists, keeps currentUnit on the right unit, and ends the battle when a mage dies or a side
 * is empty. Listeners hear of unit, queue and battle-end changes through three events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BoardUnitsController : MonoBehaviour {

    public delegate void UnitChanged(BoardEntity _entity);
    public delegate void BattleEnd(BattleMaster.BattleResult _result);
    public delegate void QueueChanged(List<BoardEntity> queue);
    public event UnitChanged OnUnitChanged;
    public event BattleEnd OnBattleEnd;
    public event QueueChanged OnQueueChanged;

    /// <summary>
    /// Round counter: selectNextUnit adds one each time the queue index wraps to 0, and the value
    /// is passed to the new unit's updateEffects.
    /// </summary>
    private int currentTurn;
    /// <summary>
    /// Unit whose turn is running. Null means no turn has been taken yet, which makes
    /// selectNextUnit build the queue before advancing.
    /// </summary>
    private BoardEntity lastUnit;

    private PlayerMage playerMage;
    private EnemyMage enemyMage;

    /// <summary>
    /// NOT_DEFINED while the battle runs; once NotifyBattleEnd stores any other value,
    /// selectNextUnit stops advancing.
    /// </summary>
    private BattleMaster.BattleResult currentResult;

    private List<BoardEntity> playerUnits       = new List<BoardEntity>();
    private List<BoardEntity> enemyUnits        = new List<BoardEntity>();
    private List<BoardEntity> unitsTurnQueue    = new List<BoardEntity>();
    private List<GameObject> unitObjects        = new List<GameObject>();
    /// <summary>
    /// Index into unitsTurnQueue of the selected unit; -1 means none.
    /// </summary>
    private int currentUnit = -1;

    /// <summary>
    /// Returns the queue list itself, so changes a caller makes alter the turn order, and the next
    /// setUnitsQueue empties that list before replacing it with a new one.
    /// </summary>
    public List<BoardEntity> getAvailableUnits() {
        return unitsTurnQueue;
    }

    /// <summary>
    /// Cached on first call as the first player-side entity whose IsPlayer is true. If none is
    /// found the field stays null and the search runs again on the next call.
    /// </summary>
    public PlayerMage getPlayerMage() {
        if(playerMage == null) {
            for(int i = 0; i < playerUnits.Count; i++) {
                if(playerUnits[i].IsPlayer()) {
                    playerMage = playerUnits[i].gameObject.GetComponent<PlayerMage>();
                    break;
                }
            }
        }
        return playerMage;
    }

    /// <summary>
    /// Same lazy lookup as getPlayerMage, using the first enemy entity for which isEnemyUnitMage is
    /// true.
    /// </summary>
    public EnemyMage getEnemyMage() {
        if(enemyMage == null) {
            for(int i = 0; i < enemyUnits.Count; i++) {
                if(enemyUnits[i].isEnemyUnitMage()) {
                    enemyMage = enemyUnits[i].gameObject.GetComponent<EnemyMage>();
                    break;
                }
            }
        }
        return enemyMage;
    }

    public void EndBattle(BattleMaster.BattleResult _result) {
        currentResult = _result;
        NotifyBattleEnd(_result);
    }

    /// <summary>
    /// Adds a unit mid-battle. Its dexterity is set to zero by subtracting its current value, so
    /// the re-sort puts it after every unit with positive dexterity; the current unit is remembered
    /// by reference before the re-sort and its new index restored afterwards, so the same unit
    /// keeps the turn.
    /// </summary>
    public void addPlayerUnit( BoardEntity _newPlayerUnit ) {
        playerUnits.Add( _newPlayerUnit );
        unitObjects.Add(_newPlayerUnit.gameObject);
        BoardEntity currUnit = getCurrentUnit();

        _newPlayerUnit.Properties.changeDexterityPoints( -_newPlayerUnit.Properties.DexterityPoints );

        // setUnitsQueue rebuilds the queue from the side lists, so this entry is discarded; the
        // unit gets back in through playerUnits.
        unitsTurnQueue.Add( _newPlayerUnit );
        setUnitsQueue();

        currentUnit = getUnitIndex( currUnit );
    }

    /// <summary>
    /// Keeps the passed list itself rather than a copy, and appends to unitObjects without clearing
    /// it, so each call adds the objects again; only destroyUnitsAndClear empties unitObjects.
    /// </summary>
    public void setPlayerUnits( List<BoardEntity> _playerUnits ) {
        playerUnits = _playerUnits;
        for (int i = 0; i < _playerUnits.Count; i++) {
            unitObjects.Add(_playerUnits[i].gameObject);
        }
    }

    public void setEnemyUnits( List<BoardEntity> _enemyUnits ) {
        enemyUnits = _enemyUnits;
        for (int i = 0; i < enemyUnits.Count; i++) {
            unitObjects.Add(enemyUnits[i].gameObject);
        }
    }

    /// <summary>
    /// Returns a copy of the mage's side without any Mage entries; decrementing i after RemoveAt
    /// keeps the next entry from being skipped.
    /// </summary>
    public List<BoardEntity> GetUnitsOfMage(Mage _mage) {
        List<BoardEntity> units = new List<BoardEntity>();
        if(_mage.IsPlayer()) {
            units = new List<BoardEntity>(playerUnits);
        } else {
            units = new List<BoardEntity>(enemyUnits);
        }
        for (int i = 0; i < units.Count; i++) {
            if(units[i] is Mage) {
                units.RemoveAt(i);
                i--;
            }
        }
        return units;
    }

    public List<BoardEntity> getPlayerUnits() {
        List<BoardEntity> _allPlayerUnits = new List<BoardEntity>(playerUnits);
        return _allPlayerUnits;
    }

    public List<BoardEntity> getEnemyUnits() {
        List<BoardEntity> _allEnemyUnits = new List<BoardEntity>(enemyUnits);
        return _allEnemyUnits;
    }

    public List<BoardEntity> getAllUnits() {
        List<BoardEntity> _allUnits = getPlayerUnits();
        _allUnits.AddRange(getEnemyUnits());
        return _allUnits;
    }

    /// <summary>
    /// Side is taken from the entity type and flipped when the entity is under the puppet spell or
    /// panic: an enemy unit in panic is treated as player side, so it gets the enemy side as
    /// targets. Units of its own side under either effect are added as targets too.
    /// </summary>
    public List<BoardEntity> getEnemiesOfEntity(BoardEntity _entity) {
        bool _isEnemy;
        if (_entity.isEnemyUnit() || _entity.isEnemyUnitMage())
            _isEnemy = true;
        else
            _isEnemy = false;

        if (_entity.Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || _entity.Properties.IsUnderPanic())
            _isEnemy = !_isEnemy;

        List<BoardEntity> _enemyUnits;
        List<BoardEntity> _friendlyUnits;
        if (_isEnemy) {
            _enemyUnits = getPlayerUnits();
            _friendlyUnits = getEnemyUnits();
        } else {
            _enemyUnits = getEnemyUnits();
            _friendlyUnits = getPlayerUnits();
        }

        for (int _groundIter = 0; _groundIter < _friendlyUnits.Count; _groundIter++) {
            if(_friendlyUnits[_groundIter].Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || _friendlyUnits[_groundIter].Properties.IsUnderPanic())
                _enemyUnits.Add(_friendlyUnits[_groundIter]);
        }

        // Removes only the first Mage that cannot be attacked; the break ends the scan after one
        // removal.
        for (int i = 0; i < _enemyUnits.Count; i++) {
            if(_enemyUnits[i] is Mage && !((_enemyUnits[i] as Mage).CanBeAttacked())) {
                _enemyUnits.RemoveAt(i);
                i--;
                break;
            }
        }

        return _enemyUnits;
    }

	 /// <summary>
	 /// Uses the same side flip as getEnemiesOfEntity. Despite their names, _enemyUnits here holds
	 /// the entity's own side and _friendlyUnits the opposite side, whose members under puppet
	 /// spell or panic join the allies. No Mage filtering is done.
	 /// </summary>
	 public List<BoardEntity> getAlliesOfEntity( BoardEntity _entity ) {
        bool _isEnemy;
        if (_entity.isEnemyUnit() || _entity.isEnemyUnitMage())
            _isEnemy = true;
        else
            _isEnemy = false;

        if (_entity.Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || _entity.Properties.IsUnderPanic())
            _isEnemy = !_isEnemy;

        List<BoardEntity> _enemyUnits;
        List<BoardEntity> _friendlyUnits;
        if (_isEnemy) {
            _enemyUnits = getEnemyUnits();
            _friendlyUnits = getPlayerUnits();
        } else {
            _enemyUnits = getPlayerUnits();
            _friendlyUnits = getEnemyUnits();
        }

        for (int _groundIter = 0; _groundIter < _friendlyUnits.Count; _groundIter++) {
            if(_friendlyUnits[_groundIter].Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || _friendlyUnits[_groundIter].Properties.IsUnderPanic())
                _enemyUnits.Add(_friendlyUnits[_groundIter]);
        }

        return _enemyUnits;
    }

    /// <summary>
    /// Starts the queue at index 0 and announces it without touching lastUnit or currentTurn.
    /// </summary>
    public void selectFirstUnit() {
        currentUnit = 0;
        markCurrentAndInformFSM();
    }

    public void destroyUnitsAndClear() {
        // Starts at 1, so the first registered object is not destroyed; on the createPlayerUnits
        // path that object is the scene's existing player mage, which is found rather than
        // instantiated.
        for (int i = 1; i < unitObjects.Count; i++) {
            Debug.Log( "Removing : " + unitObjects[i].name );
            GameObject.Destroy(unitObjects[i]);
        }
        unitsTurnQueue.Clear();
        unitObjects.Clear();
        playerUnits.Clear();
        enemyUnits.Clear();
        playerMage = null;
        currentResult = BattleMaster.BattleResult.NOT_DEFINED;
        currentTurn = 0;
        currentUnit = -1;
        lastUnit = null;
        GC.Collect();
    }

    public void selectNextUnit() {
        if (lastUnit == null) {
            setUnitsQueue();
            currentUnit = 0;
            lastUnit = unitsTurnQueue[currentUnit];
        }
        else {
            BattleMarkSettings.Instance.ClearMark( lastUnit.gameObject );
            // A unit removed by updateAliveUnits is no longer in the queue, so the unit at
            // currentUnit, which updateAliveUnits left on the removed unit's predecessor, stands
            // in and the advance below lands on the removed unit's successor.
            if (!lastUnit.isAlive())
                lastUnit = unitsTurnQueue[currentUnit];
        }
        if(BattleMaster.BattleResult.NOT_DEFINED == currentResult) {
            currentUnit = (unitsTurnQueue.IndexOf(lastUnit) + 1) % unitsTurnQueue.Count;
            lastUnit = unitsTurnQueue[currentUnit];
            BattleMarkSettings.Instance.MarkAsAlly( lastUnit.gameObject );
            // Wrapping to index 0 starts a new round.
            if (currentUnit == 0)
                currentTurn++;
            markCurrentAndInformFSM();
            // Effects are updated after the FSM and listeners have been told of the new unit.
            lastUnit.preUpdateTurn();
            lastUnit.Effects.updateEffects( currentTurn );
        }
    }

    public void selectUnit(BoardEntity _entity) {
        BoardUnitMarker.MarkEntity(_entity.transform);
        // IndexOf gives -1 for an entity not in the queue, and isUnitSelected then reports false.
        currentUnit = unitsTurnQueue.IndexOf(_entity);
    }

    public void deselectCurrentUnit() {
        BoardUnitMarker.RemoveMark();
        currentUnit = -1;
    }

    public bool isUnitSelected() {
        if (currentUnit < 0 || currentUnit > unitsTurnQueue.Count)
            return false;
        return true;
    }

    public int getCurrentTurn() {
        return currentTurn;
    }

    public BoardEntity getCurrentUnit() {
        if (currentUnit < 0 || currentUnit > unitsTurnQueue.Count)
            return null;
        return unitsTurnQueue[currentUnit];
    }

    public void setCurrentUnit(int _id) {
        // Out-of-range ids are ignored. Only the board marker moves; the FSM and listeners are not
        // told.
        if (_id < 0 || _id >= unitsTurnQueue.Count)
            return;
        currentUnit = _id;
        markCurrentUnit();
    }

    public void setCurrentUnit( BoardEntity _entity ) {
        int _id = getUnitIndex( _entity );
        setCurrentUnit(_id);
    }

    /// <summary>
    /// Builds a new list of both sides sorted by descending dexterity. On a tie the player mage
    /// goes before a player unit: for a mage and a unit both at 5, the comparer returns -1 with the
    /// mage first and 1 with the unit first. Other ties are left to List.Sort, which is not stable.
    /// currentUnit is not remapped here; addPlayerUnit restores it itself.
    /// </summary>
    public void setUnitsQueue() {
        unitsTurnQueue.Clear();
        List<BoardEntity> _comparableList = new List<BoardEntity>();
        for(int i = 0; i < playerUnits.Count; i++) {
            _comparableList.Add(playerUnits[i]);
        }
        for (int i = 0; i < enemyUnits.Count; i++) {
            _comparableList.Add(enemyUnits[i]);
        }

        _comparableList.Sort(delegate(BoardEntity _entity1, BoardEntity _entity2) {
            if(_entity1.IsPlayer() && _entity2.isPlayerUnit() &&
               _entity1.Properties.DexterityPoints == _entity2.Properties.DexterityPoints)
            {
                return -1;
            }
            if(_entity2.IsPlayer() && _entity1.isPlayerUnit() &&
               _entity1.Properties.DexterityPoints == _entity2.Properties.DexterityPoints)
            {
                return 1;
            }
            return _entity2.Properties.DexterityPoints.CompareTo(_entity1.Properties.DexterityPoints);
        });

        unitsTurnQueue = _comparableList;
        NotifyQueueChange();
    }

    public void UpdateAliveUnits() {
        updateAliveUnits();
    }

    private static Comparison<BoardEntity> lt;

    /// <summary>
    /// Removes dead units from the queue and both side lists and registers each kill with the
    /// results calculator. A dead enemy mage or player mage ends the battle at once and returns,
    /// leaving the rest of the scan undone.
    /// </summary>
    private void updateAliveUnits() {
        bool change = false;
        for(int i = 0; i < unitsTurnQueue.Count; i++) {
            if (!unitsTurnQueue[i].isAlive()) {
                playerUnits.Remove(unitsTurnQueue[i]);
                enemyUnits.Remove(unitsTurnQueue[i]);
                BattleMaster.Instance.ResultsCalculator.killUnit(unitsTurnQueue[i]);

                if (unitsTurnQueue[i].isEnemyUnitMage()) {
                    NotifyBattleEnd(BattleMaster.BattleResult.WON);
                    return;
                }
                if (unitsTurnQueue[i].IsPlayer()) {
                    NotifyBattleEnd(BattleMaster.BattleResult.LOST);
                    return;
                }
                change = true;
                unitsTurnQueue.RemoveAt(i);
                i--;
                // A removal at or before currentUnit shifts it down by one, so it keeps the same
                // unit or, if the current unit died, its predecessor. Queue A,B,C with B current
                // at 1: removing B makes i 0, below 1, so currentUnit becomes 0 and the next
                // advance goes to C. Removing A while it is current drives currentUnit to -1,
                // which wraps to the last index.
                if (i < currentUnit || currentUnit >= unitsTurnQueue.Count) {
                    currentUnit--;
                    if (currentUnit < 0) {
                        currentUnit = unitsTurnQueue.Count - 1;
                        // The advance from the last unit back to index 0 must not count a new round.
                        if (lastUnit != null)
                            currentTurn--;
                    }
                }
            }
        }
        // The player mage and player units count for the player side; every other survivor counts
        // for the enemy side. An empty side ends the battle without a queue notification.
        if (change) {
            int _playerTeam = 0;
            int _enemyTeam = 0;
            for (int i = 0; i < unitsTurnQueue.Count; i++) {
                if (unitsTurnQueue[i].IsPlayer())
                    _playerTeam++;
                else if (unitsTurnQueue[i].isPlayerUnit())
                    _playerTeam++;
                else
                    _enemyTeam++;
            }
            if (_enemyTeam == 0) {
                NotifyBattleEnd(BattleMaster.BattleResult.WON);
                return;
            }
            if (_playerTeam == 0) {
                NotifyBattleEnd(BattleMaster.BattleResult.LOST);
                return;
            }
            NotifyQueueChange();
        }
    }

    /// <summary>
    /// Requires currentUnit to be a valid index.
    /// </summary>
    private void markCurrentAndInformFSM() {
        BoardUnitMarker.MarkEntity(unitsTurnQueue[currentUnit].transform);
        BattleMaster.Instance.BattleFSM.selectUnit(unitsTurnQueue[currentUnit]);
        BattleMarkSettings.Instance.MarkAsAlly( unitsTurnQueue[currentUnit].gameObject );
        NotifyUnitChange();
    }

    private void markCurrentUnit() {
        BoardUnitMarker.MarkEntity(unitsTurnQueue[currentUnit].transform);
    }

    private int getUnitIndex(BoardEntity _entity) {
        for (int i = 0; i < unitsTurnQueue.Count; i++) {
            if (_entity == unitsTurnQueue[i])
                return i;
        }
        return -1;
    }

    private void NotifyUnitChange() {
        // The battle GUI input is refreshed before listeners are told.
        GameGUIController.Instance.BattleGUI.RefreshInput();
        if (OnUnitChanged != null)
            OnUnitChanged.Invoke(unitsTurnQueue[currentUnit]);
    }

    private void NotifyBattleEnd(BattleMaster.BattleResult result) {
        // Storing the result here stops selectNextUnit from advancing; BattleMaster is told before
        // OnBattleEnd listeners.
        this.currentResult = result;
        BattleMaster.Instance.endBattle(currentResult);
        if (OnBattleEnd != null)
            OnBattleEnd.Invoke(result);
    }

    /// <summary>
    /// Listeners get a rotated copy starting at the current unit: with four units and currentUnit
    /// 2, the order is 2, 3, 0, 1. -1 is read as 0, and an empty queue gives an empty list with no
    /// division by zero, since the loop body never runs.
    /// </summary>
    private void NotifyQueueChange() {
        if (OnQueueChanged != null) {
            List<BoardEntity> changedList = new List<BoardEntity>();
            int ind = currentUnit;
            if (ind == -1)
                ind = 0;
            for(int i = ind; i < (ind + unitsTurnQueue.Count); i++) {
                changedList.Add(unitsTurnQueue[i%unitsTurnQueue.Count]);
            }

            OnQueueChanged.Invoke(changedList);
        }
    }

}
