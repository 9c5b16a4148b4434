/*
 * Instantiates battle units from prefabs, places the two sides on opposite board columns, and
 * hands them to BattleMaster's units controller. createBattleUnits builds the player side from
 * PlayerData and the enemy side from one NPC description, or both sides from two descriptions.
 * setupInitialPositions then places them and fills a SpawnInfo, and assignUnits passes copies to
 * the controller, builds the turn queue and clears the temporary lists. The count and list fields
 * carry data between these steps and are reset at the end, while CreateUnitForPlayer makes single
 * player units during a battle.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BoardUnitsCreator : MonoBehaviour {


    /// <summary>
    /// Describes each side after placement: its mage, if any, and its non-mage units. A
    /// NeedToBeSummoned flag is true only when that side has a mage and at least one unit, in which
    /// case the units were deactivated and the mage's shield shown.
    /// </summary>
    public class SpawnInfo
    {
        public class Data
        {
            public Mage _owner;
            public List<BoardEntity> _units;
        }

        public bool _1stNeedToBeSummoned;
        public bool _2ndNeedToBeSummoned;

        public Data _1stData;
        public Data _2ndData;
    }

    /// <summary>
    /// Unit counts for the battle being built. createUnits resets enemyUnits on each call, so on
    /// the two-description path it ends as the second side's count, which GetUnitPosition then
    /// uses.
    /// </summary>
    private int playerUnits;
    private int enemyUnits;
    /// <summary>
    /// Static numbering for player units made by CreateUnitForPlayer. clearTemporaryData sets it to
    /// the player unit count, so after PlayerUnit_01 to PlayerUnit_03 the next one is named
    /// PlayerUnit_04.
    /// </summary>
    private static int totalPlayerCount = 0;

    private List<BoardEntity> playerUnitsObjects    = new List<BoardEntity>();
    private List<BoardEntity> enemyUnitsObjects     = new List<BoardEntity>();

    /// <summary>
    /// Placement runs before assignUnits because assignUnits ends by clearing the lists that
    /// placement reads.
    /// </summary>
    public void createBattleUnits(FightPropertiesNPC _npc, FightPropertiesNPC _npc2, out SpawnInfo _spawnInfo) {
        if (_npc2 == null) {
            createPlayerUnits();
            createEnemyUnits(_npc);
        }
        else {
            // On the two-description path both sides come from NPC data, and each side is
            // registered with the results calculator under its own mage level.
            createUnits(_npc, ref playerUnitsObjects, "Player");
            BattleMaster.Instance.ResultsCalculator.setPlayerUnits(_npc.MageLevel, playerUnitsObjects);
            createUnits(_npc2, ref enemyUnitsObjects, "Enemy");
            BattleMaster.Instance.ResultsCalculator.setEnemyUnits(_npc2.MageLevel, enemyUnitsObjects);
        }
        setupInitialPositions(out _spawnInfo);
        assignUnits();
    }

    /// <summary>
    /// The new unit is neither positioned here nor added to the units controller's lists; the
    /// controller's addPlayerUnit does that insertion. Its properties come from the player mage, so
    /// that mage must be findable.
    /// </summary>
    public BoardEntity CreateUnitForPlayer(BoardEntityType _type, int _stack) {
        PlayerMage _playerMage = BattleMaster.Instance.UnitsController.getPlayerMage();
        totalPlayerCount++;
        int _playerUnitsCount = totalPlayerCount;
        BoardEntity _newUnit = createUnit("PlayerUnit_" +
                                          _playerUnitsCount.ToString("00"),
                                          _type.ToString());
        _newUnit.updateEntityProperties(_playerMage.MageProperties);
        _newUnit.Properties.setStackedUnits(_stack);
        BattleMaster.Instance.ResultsCalculator.addPlayerUnit(_newUnit);
        return _newUnit;
    }

    /// <summary>
    /// The player mage is the existing scene object named Player, not instantiated, and sits at
    /// index 0, so unit i is stored at i + 1 and named with number i + 1.
    /// </summary>
    private void createPlayerUnits() {
        playerUnits = PlayerData.Instance.TotalUnits;

        PlayerMage _playerMageBoardObject = GameObject.Find("Player").GetComponent<PlayerMage>();
        playerUnitsObjects.Add(_playerMageBoardObject);
        _playerMageBoardObject.updatePlayerMageProperties(null);
        _playerMageBoardObject.AnimationController.playAnimation(EntityAnimation.IDLE);
        _playerMageBoardObject.setupInitialBoardPosition(false);

        for (int i = 0; i < playerUnits; i++) {
            playerUnitsObjects.Add(createUnit("PlayerUnit_" +
                                              (i+1).ToString("00"),
                                              PlayerData.Instance.getUnitName(i)));
            playerUnitsObjects[i+1].updateEntityProperties(_playerMageBoardObject.MageProperties);
            playerUnitsObjects[i+1].Properties.setStackedUnits(PlayerData.Instance.getStackForUnit(i));
        }

        BattleMaster.Instance.ResultsCalculator.setPlayerUnits(PlayerData.Instance.Stats.Level, playerUnitsObjects);
    }

    /// <summary>
    /// A mage is created only when the NPC's MageType is not Undefined. Units take that mage's
    /// properties; without a mage each unit gets its own copy of the NPC's mage properties.
    /// </summary>
    private void createEnemyUnits(FightPropertiesNPC _npc) {
        BoardEntityType _mageType = _npc.MageType;
        EnemyMage _enemyMage = null;

        if (_mageType != BoardEntityType.Undefined) {
            // The cast throws if the prefab's component named after the type is not an EnemyMage.
            _enemyMage = (EnemyMage) createUnit("EnemyMage", _mageType.ToString());
            _enemyMage.updateEntityProperties(new MageProperties(_npc.MageProperties));
            _enemyMage.Properties.setStackedUnits(1);
            _enemyMage.Level = _npc.MageLevel;
            _enemyMage.setAvailableCards(_npc.AvailableCards);
            _enemyMage.setAvailableSpells(_npc.AvailableSpells);
            _enemyMage.AnimationController.playAnimation(EntityAnimation.IDLE);
            _enemyMage.setupInitialBoardPosition(true);
            enemyUnitsObjects.Add(_enemyMage);
        }

        int _number = 1;
        enemyUnits = 0;
        for (int i = 0; i < _npc.FightUnits.Count; i++) {
            BoardEntity _newEnemyUnit = createUnit("EnemyUnit_" +
                                    _number.ToString("00"),
                                    _npc.FightUnits[i].UnitType.ToString());

            _number++;
            enemyUnitsObjects.Add(_newEnemyUnit);
            _newEnemyUnit.updateEntityProperties(_enemyMage == null ?
                                                new MageProperties(_npc.MageProperties) :
                                                _enemyMage.MageProperties);
            _newEnemyUnit.Properties.setStackedUnits(_npc.FightUnits[i].StackedUnits);
            enemyUnits++;
        }
        BattleMaster.Instance.ResultsCalculator.setEnemyUnits(_npc.MageLevel, enemyUnitsObjects);
    }

    /// <summary>
    /// Builds one side from an NPC description into the caller's list, which is cleared first.
    /// Names start with firstName, so Player gives PlayerMage, tagged Player by createUnit, and
    /// Enemy gives names tagged EnemyUnit.
    /// </summary>
    private void createUnits(FightPropertiesNPC _npc, ref List<BoardEntity> _units, string firstName ) {
        _units.Clear();
        Mage _mage = null;

        if (BoardEntityType.Undefined != _npc.MageType) {
            _mage = (Mage) createUnit(firstName + "Mage", _npc.MageType.ToString());
            _mage.updateEntityProperties(new MageProperties(_npc.MageProperties));
            _mage.Properties.setStackedUnits(1);
            _mage.setAvailableCards(_npc.AvailableCards);
            _mage.setAvailableSpells(_npc.AvailableSpells);
            _mage.AnimationController.playAnimation(EntityAnimation.IDLE);
            // Only the Player side is placed as non-enemy and registered as the game's player
            // entity.
            if (firstName == "Player")
            {
                _mage.setupInitialBoardPosition(false);
                GameMaster.Instance.SetPlayerEntity(_mage.GetComponent<PlayerEntity>());
            }
            else
                _mage.setupInitialBoardPosition(true);
            _units.Add(_mage);
        }

        int _number = 1;
        enemyUnits = 0;
        for (int i = 0; i < _npc.FightUnits.Count; i++) {
            BoardEntity _newEnemyUnit = createUnit(firstName + "Unit_" +
                                                    _number.ToString("00"),
                                                    _npc.FightUnits[i].UnitType.ToString());
            _number++;
            _units.Add(_newEnemyUnit);
            _newEnemyUnit.updateEntityProperties(_mage == null ?
                                                new MageProperties(_npc.MageProperties) :
                                                _mage.MageProperties);
            _newEnemyUnit.Properties.setStackedUnits(_npc.FightUnits[i].StackedUnits);
            enemyUnits++;
        }
    }

    private void setupInitialPositions(out SpawnInfo _spawnInfo )
    {
        _spawnInfo = new SpawnInfo();

        // Row spacing is board height divided by the player list size, mage included. With height
        // 8 and a mage plus three units, spacing is 2 and the units land at rows 2, 4 and 6 in
        // column 0.
        int _center = (int)(BattleSettings.Instance.size.y / playerUnitsObjects.Count);
        int _filledPositions = 0;

        _spawnInfo._1stData = new SpawnInfo.Data();
        _spawnInfo._1stData._units = new List<BoardEntity>();

        for (int i = 0; i < playerUnitsObjects.Count; i++) {
            if (!playerUnitsObjects[i].IsPlayer()) {
                playerUnitsObjects[i].transform.position =
                    BoardHelper.GridToWorldPosition(new Vector2(0f,
                    _center * (_filledPositions + 1)));
                // A 90 degree turn about y points them along +x, toward the enemy column at size.x
                // - 1; enemies get 270 to face back.
                playerUnitsObjects[i].transform.rotation =
                    Quaternion.Euler(new Vector3(0f, 90, 0f));
                playerUnitsObjects[i].Properties.setBoardPosition(new Vector2(0f, (_center * (_filledPositions + 1))));
                _spawnInfo._1stData._units.Add(playerUnitsObjects[i]);
                _filledPositions++;
            }
            else {
                // The entity for which IsPlayer is true becomes the side's owner and is not moved.
                _spawnInfo._1stData._owner = playerUnitsObjects[i].GetComponent<Mage>();
            }
        }
        // Units are hidden and marked for summoning only when the side has a mage and at least one
        // unit. Otherwise they stay visible.
        if (_spawnInfo._1stData._owner != null && _spawnInfo._1stData._units.Count > 0) {
            HideUnits(playerUnitsObjects);

            _spawnInfo._1stNeedToBeSummoned = true;

            MageShieldVisualsController controller = _spawnInfo._1stData._owner.GetComponent<MageShieldVisualsController>();
            if(null != controller)
                controller.ShowShieldObject();
        }

        bool _hasEnemyMage = false;
        _spawnInfo._2ndData = new SpawnInfo.Data();
        _spawnInfo._2ndData._units = new List<BoardEntity>();
        _filledPositions = 0;

        // Enemy units go in the last column, with rows from GetUnitPosition based on enemyUnits.
        for (int i = 0; i < enemyUnitsObjects.Count; i++) {
            if (!enemyUnitsObjects[i].isEnemyUnitMage()) {
                int _position = GetUnitPosition(enemyUnits, _filledPositions);
                enemyUnitsObjects[i].transform.position =
                    BoardHelper.GridToWorldPosition(new Vector2(BattleSettings.Instance.size.x - 1f,
                    _position));

                enemyUnitsObjects[i].transform.rotation =
                    Quaternion.Euler(new Vector3(0f, 270, 0f));

                enemyUnitsObjects[i].Properties.setBoardPosition(new Vector2(BattleSettings.Instance.size.x - 1f,
                                                                          _position));
                _spawnInfo._2ndData._units.Add(enemyUnitsObjects[i]);
                _filledPositions++;
            }
            else {
                _hasEnemyMage = true;
                _spawnInfo._2ndData._owner = enemyUnitsObjects[i].GetComponent<Mage>();
            }
        }
        if (_hasEnemyMage && _spawnInfo._2ndData._units.Count > 0) {
            _spawnInfo._2ndNeedToBeSummoned = true;

            HideUnits(enemyUnitsObjects);
            MageShieldVisualsController controller = _spawnInfo._2ndData._owner.GetComponent<MageShieldVisualsController>();
            if(null != controller)
                controller.ShowShieldObject();
        }
    }

    /// <summary>
    /// Deactivates every unit except the player mage and the enemy mage.
    /// </summary>
    private void HideUnits(List<BoardEntity> _units) {
        for (int i = 0; i < _units.Count; i++) {
            if(!_units[i].IsPlayer() && !_units[i].isEnemyUnitMage())
                _units[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Spreads up to four units over rows: one unit goes to 3, two to 2 and 4, three to 1, 3 and 5,
    /// four to 0, 2, 4 and 6. Any other count puts unit n on row n.
    /// </summary>
    private int GetUnitPosition(int _units, int _index) {
        if (_units == 1)
            return 3;
        if (_units == 2)
            return 2 + 2 * _index;
        if (_units == 3)
            return 1 + 2 * _index;
        if (_units == 4)
            return 2 * _index % 7;
        return _index;
    }

    private void assignUnits() {
        // Copies are passed because clearTemporaryData empties these lists right after.
        BattleMaster.Instance.UnitsController.setPlayerUnits(new List<BoardEntity>(playerUnitsObjects));
        BattleMaster.Instance.UnitsController.setEnemyUnits(new List<BoardEntity>(enemyUnitsObjects));

        BattleMaster.Instance.UnitsController.setUnitsQueue();

        clearTemporaryData();
    }

    private void clearTemporaryData() {
        totalPlayerCount = playerUnits;
        playerUnits = 0;
        enemyUnits = 0;
        playerUnitsObjects.Clear();
        enemyUnitsObjects.Clear();
        GC.Collect();
    }

    /// <summary>
    /// Loads the prefab Characters/&lt;type&gt; from Resources and tags it by name: any name
    /// containing Enemy gets EnemyUnit, exactly PlayerMage gets Player, all others PlayerUnit. The
    /// component is looked up by the type string, so the prefab needs a component class with that
    /// exact name or the result is null.
    /// </summary>
    private BoardEntity createUnit(string _name, string _type) {
        GameObject _obj = (GameObject) Instantiate(Resources.Load("Characters/" + _type));
        _obj.name = _name;
        if (_name.Contains("Enemy")) {
            _obj.tag = "EnemyUnit";
        }
        else {
            _obj.tag = "PlayerUnit";
            if (_name == "PlayerMage")
                _obj.tag = "Player";
        }
        BattleMarkSettings.Instance.AssignOutlineShader(_obj);
        BoardEntity _entity =(BoardEntity)_obj.GetComponent(_type);

        return _entity;
    }
}
