using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Calculates XP value during battle (counts the production cost of killed unit)
/// </summary>
public class BattleResultCalculator {
	/// <summary>
	/// Units are keyed by GameObject name, so two units with the same name make Add throw.
	/// </summary>
	private Dictionary<string, int> playerUnits = new Dictionary<string, int>();
	private Dictionary<string, int> enemyUnits = new Dictionary<string, int>();
	private List<BoardEntity> playerUnitsKilled = new List<BoardEntity>();
	private int mageLevel;
	private int playerMageLevel;
	private int xp;
	private int xpEnemy;

	/// <summary>
	/// Sets unit multiplier, mage multiplier and battle total multiplier.
	/// Before battle end screen This should be set. 
	/// Scope of this file is to be put into Battle Result Checker.
	/// </summary>

	private int globalMultiplier  = 5;
	private int mageLevelMultiplier  = 100;
	private int unitStackMultiplier  = 1;

	public void addPlayerUnit(BoardEntity _unit) {
		// Stores the stack size at registration time. Later losses do not change this recorded
		// value.
		playerUnits.Add(_unit.name, _unit.Properties.getCurrentStackedUnits());
	}

	public void setPlayerUnits(int _mageLevel, List<BoardEntity> _units) {
		playerUnits.Clear();
		playerMageLevel = _mageLevel;
		
		for (int i = 0; i < _units.Count; ++i) {
			playerUnits.Add(_units[i].name, _units[i].Properties.getCurrentStackedUnits());
		}
		// Clearing here resets the killed list only when a new player army is set.
		playerUnitsKilled.Clear();
	}

	public void setEnemyUnits(int _mageLevel, List<BoardEntity> _units) {
		mageLevel = _mageLevel;

		enemyUnits.Clear();

		for (int i = 0; i < _units.Count; ++i) {
			enemyUnits.Add(_units[i].name, _units[i].Properties.getCurrentStackedUnits());
		}
	}

	public List<BoardEntity> GetKilledPlayerUnits() {
		return playerUnitsKilled;
	}

	public int GetKilledUnitStack(BoardEntity _unit) {
		// Returns the stack recorded at setup, not the current one. Unknown units return 0.
		if ( playerUnits.ContainsKey(_unit.name) ) {
			return playerUnits[_unit.name];
		} else {
			return 0;
		}
	}

	public void initializeCalculator() {
		globalMultiplier  	= LevelUpSettings.Instance.BattleTotalXpMultiplier;
		mageLevelMultiplier = LevelUpSettings.Instance.BattleXpPerMageLevel;
		unitStackMultiplier = LevelUpSettings.Instance.BattleXpPerUnitStack;
		// Only the player XP total is reset here.
		xp = 0;
	}

	public int getBattleEndXP(BattleMaster.BattleResult _result) {
		if ( _result == BattleMaster.BattleResult.WON ) { // WON
			return xp * globalMultiplier;
		} else {
			// A loss gives XP only in hot-seat or test games, and then it is the XP the other side
			// earned.
			if(! (GameMaster.Instance.HotSeats || GameMaster.Instance.TestGame)){
				return 0;
			}
			return xpEnemy * globalMultiplier;
		}
	}

	/// <summary>
	/// Process xp, regardless of killer, since could be killing a ghost.
	/// </summary>
	/// <param name="_unit">Unit being killed.</param>
	public void killUnit(BoardEntity _unit) {
		int resultXp = 0;
		int unitStack = 0;
		// Enemy kills are checked first, so a name that is on both sides always counts as an enemy
		// kill.
		if ( enemyUnits.ContainsKey(_unit.name) ) {
			if (_unit.isEnemyUnitMage()) {	
				// A mage is worth a fixed amount. Its stack is never used.
				resultXp = mageLevelMultiplier;
			} else if ( _unit.isEnemyUnit() ) {
				enemyUnits.TryGetValue(_unit.name, out unitStack);
				// Example: unit value 10 times a stack of 4 times multiplier 1 gives 40, before
				// the global multiplier.
				resultXp = _unit.Properties.UnitValue * unitStack * unitStackMultiplier;
			}
			xp += resultXp;
		} else if ( playerUnits.ContainsKey(_unit.name) ) {
			playerUnitsKilled.Add(_unit);
			if ( _unit.IsPlayer()) {	
				resultXp = mageLevelMultiplier;
			} else if ( _unit.isPlayerUnit() ) {
				playerUnits.TryGetValue(_unit.name, out unitStack);
				resultXp = _unit.Properties.UnitValue * unitStack * unitStackMultiplier;
			}
			xpEnemy += resultXp;
		}
	}

}
