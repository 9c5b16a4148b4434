/*
 * Singleton MonoBehaviour that sets up, restarts and tears down a battle. startBattle picks the
 * battle type, hides the world map, snapshots progress, wires the board controllers and FSM, and
 * then calls initializeBattle. initializeBattle builds the board, spawns units, anchors light
 * probes and starts a coroutine that plays summon animations before calling battleFSM.beginBattle.
 * endBattle puts the FSM into EndBattleState, clears board visuals and, depending on the result,
 * shows rewards, reloads the level or restores the snapshot. restartBattle rebuilds the same fight
 * from the stored NPC data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtentions;

public class BattleMaster : MonoBehaviour
{
    /// <summary>
    /// NOT_DEFINED marks an undone fight: endBattle restores the pre-battle snapshot instead of
    /// rewarding or reloading.
    /// </summary>
    public enum BattleResult { NOT_DEFINED, LOST, WON, DRAW }

    [SerializeField]
    private GameObject board;
    [SerializeField]
    private GameObject world;
    
    private BoardUnitsCreator unitsCreator;
    private BattleFSM battleFSM;
    private BoardUnitsController unitsController;
    private BoardAIController aiController;
    private PreBattleProgressState preBattleData;
    private BoardElementsRandomizer boardRandomizer;
    
    private BattleResultCalculator resultCalculator = new BattleResultCalculator();
    private FightPropertiesNPC npcBattleData;
    private FightPropertiesNPC secondNpcBattleData;

    /// <summary>
    /// Reset on every enable, so Update repeats its one-time setup after each re-enable.
    /// </summary>
    private bool initialized;

    private bool endedByCheat;

    private readonly string unitsLightAnchorName = "UnitsLightAnchor";

    /// <summary>
    /// Number of random board elements requested in startBattle; zero means none are generated.
    /// </summary>
    private int elementsCount;

    private BattleResult lastResult;

    private TurnTimeManager turnTime;

    private bool acceptsSurrender = true;
    private BattleType battleType;
    
    public BattleResult LastResult { get { return lastResult; } }

    public TurnTimeManager TurnTimeController { get { return turnTime; } }

    /// <summary>
    /// Set in Awake; the most recently awakened BattleMaster is the one returned by Instance.
    /// </summary>
    private static BattleMaster _instance = null;
    public static BattleMaster Instance { get { return _instance; } }

    public BoardUnitsCreator UnitsCreator
    {
        get { return unitsCreator; }
    }

    public BattleFSM BattleFSM
    {
        get { return battleFSM; }
    }

    public BoardUnitsController UnitsController
    {
        get { return unitsController; }
    }

    public BoardAIController AIController
    {
        get { return aiController; }
    }

    public BattleResultCalculator ResultsCalculator
    {
        get { return resultCalculator; }
    }

    public FightPropertiesNPC NPCBattleData { get { return npcBattleData; } }

    public PreBattleProgressState PreBattleData { get { return preBattleData; } }

    public BoardElementsRandomizer BoardRandomizer { get { return boardRandomizer; } }

    public void endBattle(BattleResult _result)
    {
        lastResult = _result;
        battleFSM.changeState(new EndBattleState(battleFSM));

        BoardPathBuilder.ClearUnusedElements();
        CleanMagesVisuals();
        GameGUIController.Instance.BattleGUI.hideAll();

        // Only WON shows the results panel. The XP is computed now but added only when the panel's
        // callback runs, and campaign battles then also write back units and cards. DRAW gets only
        // the shared cleanup.
        if (_result == BattleResult.WON)
        {

            // Computed once, so the panel and the award use the same value.
            var xp = resultCalculator.getBattleEndXP(_result);
            
            GameGUIController.Instance.BattleGUI.ShowBattleResults(() =>
                {
                    PlayerData.Instance.addXP(xp);
                    GameGUIController.Instance.BattleGUI.hideAll();
                    if (ShouldApplyBattleResults)
                    {
                        ApplyBattleResults();
                    }
                }, _result,xp);
        }
        

        BoardUnitMarker.RemoveMark();
        BoardField.Instance.DestroyBoard();
        CameraManager.Instance.disableCameraDrag();

        if (_result == BattleResult.LOST)
        {
            // A lost battle reloads GameMaster's LevelToLoad.
            GameMaster.Instance.LoadLevel(GameMaster.Instance.LevelToLoad, false);
        }
        else if (_result == BattleResult.NOT_DEFINED)
        {
            // An undone fight restores the snapshot and selects SKIP, which EndBattleState handles
            // by moving to CloseBattleState.
            preBattleData.restoreData();
            battleFSM.selectAction(Action.SKIP);
        }
    }

    public bool AcceptsSurrender
    {
        get { return acceptsSurrender; }
        set { acceptsSurrender = value; }
    }
    
    /// <summary>
    /// Only campaign battles copy results into PlayerData; hot-seat and quick-match battles leave
    /// it unchanged.
    /// </summary>
    private bool ShouldApplyBattleResults
    {
        get
        {
            return battleType == BattleType.CampaignStandard;
        }
    }

    /// <summary>
    /// This method initializes everything for new battle.
    /// Also all other components of the BattleMaster (FSM, boardAI and unitsController) are enabled.
    /// </summary>
    /// <param name="_npc">Actual enemy NPC versus which the FIGHT_ is about to done!</param>
    public void startBattle(FightPropertiesNPC _npc, FightPropertiesNPC _npc2 = null, int _elementsCount = 0)
    {
        // HotSeats takes priority over TestGame, and any other game counts as a campaign battle.
        SetBattleTypeHack();
        CameraManager.Instance.enableCameraDrag(0);

        disableWorldMap();
        preBattleData = new PreBattleProgressState();
        // This snapshot is what restartBattle and an undone fight restore.
        preBattleData.rememberData();

        elementsCount = _elementsCount;

        // Controllers must be fetched before initializeBattle, which uses unitsCreator,
        // unitsController and battleFSM.
        initializeControllers();

        npcBattleData = _npc;
        secondNpcBattleData = _npc2;

        initializeBattle(_npc, _npc2);

        endedByCheat = false;
    }

    public void undoFight()
    {
        unitsController.EndBattle(BattleResult.NOT_DEFINED);
    }

    /// <summary>
    /// Rebuilds the fight from the stored NPC data without calling startBattle again, so the battle
    /// type, hidden world map and added components carry over.
    /// </summary>
    public void restartBattle()
    {
        // members removal
        BoardPathBuilder.ClearUnusedElements();
        BoardUnitMarker.RemoveMark();
        BoardField.Instance.DestroyBoard();

        preBattleData.restoreData();

        GameGUIController.Instance.BattleGUI.gameObject.SetActive(false);

        disableControllers();
        // memebers "creation"
        initializeBattle(npcBattleData, secondNpcBattleData);
        // destroing not used assets
        Resources.UnloadUnusedAssets();

        // Unused assets are unloaded and a collection is forced after the old battle's objects
        // have been destroyed.
        GC.Collect();

        endedByCheat = false;
    }

    public void disableControllers()
    {
        // The randomizer component is optional on the board, while units, FSM and AI data are
        // cleared unconditionally.
        if (boardRandomizer != null)
        {
            boardRandomizer.DestroyElements();
        }

        unitsController.destroyUnitsAndClear();
        battleFSM.endBattle();
        aiController.flushData();
    }

    public void generateMapElements()
    {
        // Generation needs both a randomizer on the board and a positive count; otherwise only a
        // warning is logged, including when the count is zero.
        if (Instance.BoardRandomizer != null && elementsCount > 0)
        {
            Instance.BoardRandomizer.CreateElements(elementsCount);
        }
        else
        {
            Debug.LogWarning("Board Randomizer is disabled");
        }
    }

    private void SetBattleTypeHack()
    {
        if (GameMaster.Instance.HotSeats)
        {
            battleType = BattleType.HotSeat;
        }
        else if (GameMaster.Instance.TestGame)
        {
            battleType = BattleType.QuickMatch;
        }
        else
        {
            battleType = BattleType.CampaignStandard;
        }
    }

    /// <summary>
    /// Replaces rather than merges. PlayerData's units and cards are cleared, then refilled with
    /// each surviving player unit's type name and current stack count, plus the mage's cards.
    /// </summary>
    private void ApplyBattleResults()
    {
        var playerMage = GameMaster.Instance.Player.GetComponent<PlayerMage>();
        var playerUnits = Instance.UnitsController.GetUnitsOfMage(playerMage);
        // The card names are copied into a new list before PlayerData is cleared.
        var playerCards = new List<string>(playerMage.Cards);

        PlayerData.Instance.removeAllUnits();
        PlayerData.Instance.removeAllCards();

        for (int i = 0; i < playerUnits.Count; i++)
        {
            var name = playerUnits[i].Properties.Type.ToString();
            var count = playerUnits[i].Properties.getCurrentStackedUnits();
            PlayerData.Instance.addUnit(name, count);
        }

        for (int i = 0; i < playerCards.Count; i++)
        {
            PlayerData.Instance.addCard(playerCards[i]);
        }
    }

    /// <summary>
    /// The creator, units controller and randomizer are looked up on the board object. The AI
    /// controller, FSM and ActionsQueuer are added as new components to this object on every call.
    /// </summary>
    private void initializeControllers()
    {
        unitsCreator = board.GetComponent<BoardUnitsCreator>();
        unitsController = board.GetComponent<BoardUnitsController>();
        aiController = gameObject.AddComponent<BoardAIController>();
        battleFSM = gameObject.AddComponent<BattleFSM>();
        gameObject.AddComponent<ActionsQueuer>();
        boardRandomizer = board.GetComponent<BoardElementsRandomizer>();
    }

    private void disableWorldMap()
    {
        WorldEntity.AllFreezePosition();
        if(world != null)
        {
            world.SetActive(false);
        }
    }

    private void initializeBattle(FightPropertiesNPC _npc, FightPropertiesNPC _npc2 = null)
    {
        BoardField.Instance.InitializeBoard();
        BackupAndChangePlayerShader();

        resultCalculator.initializeCalculator();

        BoardUnitsCreator.SpawnInfo data;
        unitsCreator.createBattleUnits(_npc, _npc2, out data);
        // Terrain lighting comes from the first NPC's FightNPC, so _npc must be non-null here.
        SetBattleFieldLightProbeAnchor(UnitsController.getAllUnits(), _npc.FightNPC);

        // Only beginBattle waits for the coroutine; the remaining setup below runs in the same
        // frame.
        StartCoroutine(DelayBeginBattle(0.75f, data));

        BoardPathBuilder.Initialize();

        GameGUIController.Instance.BattleGUI.BattleResults.setPreFightData();

        Instance.generateMapElements();

        CameraManager.Instance.twirlBattleEnter(() => {});
    }

    /// <summary>
    /// The second side is summoned before the first, and each wait equals that side's animation
    /// estimate. For example, a 0.75 s delay and two 1.5 s animations make beginBattle run after
    /// 3.75 s.
    /// </summary>
    private IEnumerator DelayBeginBattle(float _delay, BoardUnitsCreator.SpawnInfo spawnInfo)
    {
        yield return new WaitForSeconds(_delay);
        
        if( spawnInfo._2ndNeedToBeSummoned  )
        {
            spawnInfo._2ndData._owner.UpdateCanBeAttacked();
            _delay = PlaySummonAnimation(spawnInfo._2ndData);   
            yield return new WaitForSeconds(_delay);
        }

        if( spawnInfo._1stNeedToBeSummoned )
        {
            spawnInfo._1stData._owner.UpdateCanBeAttacked();
            _delay = PlaySummonAnimation(spawnInfo._1stData);  
            yield return new WaitForSeconds(_delay);
        }

        battleFSM.beginBattle();
    }

    private float PlaySummonAnimation( BoardUnitsCreator.SpawnInfo.Data _Data )
    {
        // Fallback wait when the owner has no summon visuals component; no summon is played then.
        float WaitTime = 0.1f;
        UnitSummonVisualsController svc = _Data._owner.GetComponent<UnitSummonVisualsController>();
        if( null != svc )
        {
            WaitTime = svc.EstimateAnimationTime;
            svc.Summon( _Data._units );
        }

        return WaitTime;
    }

    private void BackupAndChangePlayerShader()
    {
        // The player is found by the object name "Player"; if it is absent, its shader is left
        // unchanged.
        GameObject PlayerGO = GameObject.Find("Player");
        if (null != PlayerGO)
        {
            var player = PlayerGO.GetComponent<PlayerMage>();

            BattleMarkSettings.Instance.BackupShader(player.gameObject);
            BattleMarkSettings.Instance.AssignOutlineShader(player.gameObject);
        }
    }

    private void CleanMagesVisuals()
    {
        RestorePlayerShader();

        Mage mage = BattleMaster.Instance.UnitsController.getPlayerMage();

        var shieldController = mage.GetComponent<MageShieldVisualsController>();

        if (null != shieldController)
        {
            shieldController.HideShieldObject();
        }

        // The enemy side may have no mage, so its shield is hidden only when one exists.
        mage = BattleMaster.Instance.UnitsController.getEnemyMage();

        if(mage != null)
        {
            shieldController = mage.GetComponent<MageShieldVisualsController>();

            if (null != shieldController)
            {
                shieldController.HideShieldObject();
            }
        }
    }

    private void RestorePlayerShader()
    {
        GameObject PlayerGO = GameObject.Find("Player");
        if (null != PlayerGO)
        {
            var player = PlayerGO.GetComponent<PlayerMage>();

            BattleMarkSettings.Instance.RestoreShader(player.gameObject);
        }
    }

    /// <summary>
    /// Each entity gets a child anchor placed at the terrain's light probe anchor, shifted by the
    /// entity's offset from the terrain origin and raised one unit. For example, an anchor at
    /// (10,0,10), terrain at (0,0,0) and an entity at (2,0,3) give (12,1,13).
    /// </summary>
    private void SetBattleFieldLightProbeAnchor(List<BoardEntity> entities, FightNPC fightData)
    {
        if (null == fightData
            || null == fightData.BattleTerrain
            || null == fightData.BattleTerrain.LightProbeAnchor)
        {
            Debug.LogWarning(string.Format("Nie mozna ustalic kotwicy dla swiatla dla {0}. Prosze sprawdzic FightNPC.BattleTerrain oraz FightNPC.LightProbeAnchor", fightData));
            return;
        }

        var lightAnchor = fightData.BattleTerrain.LightProbeAnchor;
        var upVec = Vector3.up;

        foreach (var entity in entities)
        {
            var anchorGO = new GameObject(unitsLightAnchorName);
            anchorGO.transform.parent = entity.transform;
            
            var zeroPosition = lightAnchor.position;
            var offsetFromCenter = entity.transform.position - fightData.BattleTerrain.transform.position;
            zeroPosition += offsetFromCenter;

            anchorGO.transform.position = (zeroPosition + upVec);

            var mesh = entity.gameObject.SkinnedMeshRenderer();

            SetBattleFieldLightProbeAnchor(mesh, anchorGO.transform);
        }
    }

    private void SetBattleFieldLightProbeAnchor(SkinnedMeshRenderer mesh, Transform lightAnchor)
    {
        mesh.lightProbeAnchor = lightAnchor;
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnEnable()
    {
        initialized = false;
    }

    private void Update()
    {
        // Once per enable, on the first Update, this creates the turn timer against the current
        // battle GUI and asks GameMaster to prepare the arena.
        if (!initialized)
        {
            var battleGUI = GameGUIController.Instance.BattleGUI;
            turnTime = new TurnTimeManager(battleGUI);

            GameMaster.Instance.PrepareBattleArena();
            initialized = true;
        }
    }

    /// <summary>
    /// Wraps the battle GUI's skip control: Pause disables skipping and UnPause enables it. It
    /// keeps no time of its own.
    /// </summary>
    public class TurnTimeManager
    {
        private BattleGUIController _battleGUIController;

        public TurnTimeManager(BattleGUIController battleGUIModel)
        {
            _battleGUIController = battleGUIModel;
        }

        public void Pause()
        {
            _battleGUIController.disableSkip();
        }

        public void UnPause()
        {
            _battleGUIController.enableSkip();
        }
    }
}
