/*
 * A scene-lifetime singleton, registered in Awake, that tracks the GameState and drives scene
 * changes. LoadLevel saves progress, sets the state, stores the target in LevelToLoad and opens
 * the scene loader scene. OnLevelWasLoaded then finishes the job once the target scene itself is
 * loaded: it builds the level setup object, spawns the player in campaign levels and clears the
 * reload flags. Fights run as StartFight, then PrepareBattleArena, then EndFight, which returns to
 * the world through the SwitchToWorldMap coroutine. Pausing freezes world or board entities,
 * depending on the current state.
 */
using UnityEngine;
using System.Collections;
using UnityExtentions;
using Weldedex.Achievements;


public class GameMaster : MonoBehaviour
{
	private const int WORLD_MAP_LEVEL_ID = 2;
	/// <summary>
	/// Compared against Application.loadedLevel in IsUnitAdequateForPlayer: scenes with a lower
	/// build index accept any unit.
	/// </summary>
	private const int FIGHT_MAP_LEVEL_ID = 3;

    /// <summary>
    /// Only WORLD_MAP and FIGHT change what PauseGame and UnpauseGame freeze; in any other state no
    /// entities are frozen or unfrozen.
    /// </summary>
    public enum GameState
    {
	    MENU,
	    WORLD_MAP,
        FIGHT,
        DIALOGUE,
		FIGHT_POPUP,
	    INTRO
    }

	/// <summary>
	/// Set in every Awake, so it is null until the first Awake and holds the most recently woken
	/// instance afterwards.
	/// </summary>
	private static GameMaster _instance = null;
	public static GameMaster Instance { get { return _instance; } }
	
	[SerializeField]
	private AllScenes gameLevelToLoad = AllScenes.Level_02_MainMenu;

	[SerializeField]
	private LevelNames levelNames = new LevelNames();

    private GameState currentGameState;
    
    private bool isPaused = false;
    public bool IsPaused {
        get { return isPaused; }
        private set { isPaused = value; }
    }

	private CheckpointsManager checkpointsManager;
	private RespawnManager respawnManager;
	private PlayerEntity player;
    private FightPropertiesNPC npcFought;
	private Vector3 lastPlayerWorldPosition;
	private GameObject battleArenaObject;
    private GameObject levelSetupObject;
	private CinematicModeController cinematicController = new CinematicModeController();

	/// <summary>
	/// Copied from the serialized level in Start. OnLevelWasLoaded restores LevelToLoad to it after
	/// a non-campaign target scene loads.
	/// </summary>
	private string baseLevelToLoad;

    /// <summary>
    /// Filled by StartFight, passed to BattleMaster.startBattle in PrepareBattleArena, and reset to
    /// 0 in SwitchToWorldMap.
    /// </summary>
    private int randomElementsCount;

    
    /// <summary>
    /// True from LoadLevel until OnLevelWasLoaded sees the target scene loaded.
    /// </summary>
    private bool levelReloading = false;
    public bool LevelReloading {
        get { return levelReloading; }
    }

    private bool isRestartingLevel = false;
    public bool IsRestartingLevel {
        get { return isRestartingLevel; }
    }


    /// <summary>
    /// OnFightEnded fires synchronously inside EndFight. OnReturnToWorldAfterFight fires only when
    /// the world-map fade-in completes.
    /// </summary>
    public System.Action<BattleMaster.BattleResult> OnFightEnded;
    public System.Action<BattleMaster.BattleResult> OnReturnToWorldAfterFight;
    public System.Action OnLevelRestart;



    [SerializeField]
    private bool loadLevelFromSave = false;
    public bool LoadLevelFromSave {
        get { return loadLevelFromSave; }
    }

    public string LevelToLoad {
		get {
			return gameLevelToLoad.ToString();
		}
		set {
			// Parsing ignores case, and a name that is not an AllScenes member throws
			// ArgumentException.
			gameLevelToLoad = (AllScenes) System.Enum.Parse(typeof(AllScenes), value, true);
		}
	}

    public GameObject LevelSetupObject {
        get {
            // Built lazily on first access; OnLevelWasLoaded also builds a new one when the target
            // scene loads.
            if(null == levelSetupObject) {
                LoadLevelSetupObject();
            }
            return levelSetupObject;
        }
        private set { 
            levelSetupObject = value; 
        }
    }

    public PlayerEntity Player {
        get {
            return player;
        }
    }
    
    public CheckpointsManager CheckpointsManager {
        get {
            return checkpointsManager;
        }
    }
    
    public RespawnManager RespawnManager {
        get {
            return respawnManager;
        }
    }
    
    public CinematicModeController CinematicConroller {
        get {
            return cinematicController;
        }
    }
	
    public GameState CurrentGameState {
        get { return currentGameState; }
    }
	
    private bool hotSeatsGame = false;
    public bool HotSeats {
        get { return hotSeatsGame; }
        set { hotSeatsGame = value; }
    }

    private bool testGame = false;
    public bool TestGame {
        get { return testGame; }
        set { testGame = value; }
    }

    /// <summary>
    /// Parses the current scene name case-sensitively, so a scene outside AllScenes throws. Chapter
    /// scenes map to ids 3 through 12 and any other scene maps to 0. For example,
    /// Level_08_Act2_chapter_1 gives 7, which LoadLevelSetupObject turns into StartData/Level_07.
    /// </summary>
    public int LoadedGameLevel {
        get {
            string levelName = Application.loadedLevelName;
            var sceneEnum = (AllScenes)System.Enum.Parse(typeof(AllScenes), levelName);
            int levelId = 0;

            switch (sceneEnum)
            {
                case AllScenes.Level_04_Prologue:
                    levelId = 3; break;
                case AllScenes.Level_05_Act1_chapter_1:
                    levelId = 4; break;
                case AllScenes.Level_06_Act1_chapter_2:
                    levelId = 5; break;
                case AllScenes.Level_07_Act1_chapter_3:
                    levelId = 6; break;
                case AllScenes.Level_08_Act2_chapter_1:
                    levelId = 7; break;
                case AllScenes.Level_09_Act2_chapter_2:
                    levelId = 8; break;
                case AllScenes.Level_10_Act2_chapter_3:
                    levelId = 9; break;
                case AllScenes.Level_11_Act3_chapter_1:
                    levelId = 10; break;
                case AllScenes.Level_12_Act3_chapter_2:
                    levelId = 11; break;
                case AllScenes.Level_12_Act3_chapter_3:
                    levelId = 12; break;
                default:
                    break;
            }

            return levelId;
        } 
    }

    public LevelNames GameLevelNames {
        get { return levelNames; }
    }

    private bool openCreditsNextTime = false;
    public bool OpenCreditsNextTime {
        get { return openCreditsNextTime; }
        set { openCreditsNextTime = value; }
    }



    /// <summary>
    /// Goes straight to the scene loader with the hot-seat target. Unlike LoadLevel, it saves
    /// nothing and leaves the game state unchanged.
    /// </summary>
    public void LoadMultiplayerLevel()
    {
        Instance.LevelToLoad = GameLevelNames.HotSeat;
        Application.LoadLevel (GameLevelNames.SceneLoader);
    }
    
    
    public void SetPlayerEntity(PlayerEntity _player)
    {
        // Outside test games the player is assigned only by CreatePlayer.
        if (testGame) {
            player = _player;
        }
    }

    /// <summary>
    /// Clears the level's saved state and notifies listeners first, then reloads the current scene
    /// with progressLevel set. Because the scene is reloaded into itself, the act achievements fire
    /// only if that scene is act2 or act3.
    /// </summary>
    public void ReloadLevel()
    {
        isRestartingLevel = true;
        ClearLevelState();

        if(null != OnLevelRestart) {
            OnLevelRestart();
        }

        LoadLevel(Application.loadedLevelName, true);
    }

    /// <summary>
    /// Loads the scene loader scene rather than the target directly. The target is kept in
    /// LevelToLoad, and OnLevelWasLoaded completes the setup once the target scene arrives.
    /// </summary>
    public void LoadLevel(string levelNameToLoad, bool progressLevel = false)
    {
        levelReloading = true;

        if (Instance.IsCurrentlyACampaignLevel()) {
            PlayerData.Instance.saveData();
        }

        // A campaign target marks the level as started and sets WORLD_MAP. A menu or intro target
        // sets its own state. Any other target leaves the current state unchanged.
        if (GameLevelNames.IsACampaignLevel(levelNameToLoad))
        {
            GameSavedData.NotifyCampaignLevelStarted();
            SetGameState(GameState.WORLD_MAP);
        }
        else if (GameLevelNames.IsAMenuLevel(levelNameToLoad)) {
        {
            SetGameState(GameState.MENU);
        }
        }
        else if (GameLevelNames.IsAIntroLevel(levelNameToLoad)) {
        {
            SetGameState(GameState.INTRO);
        }
        }

        if (progressLevel) {
            // Both names must be AllScenes members or Enum.Parse throws; this parsing happens only
            // on progressing loads.
            var loadedScene = (AllScenes) System.Enum.Parse(typeof(AllScenes), Application.loadedLevelName);
            var loadingScene = (AllScenes) System.Enum.Parse(typeof(AllScenes), levelNameToLoad);
            UpdateProgressLevelAchievement(loadedScene, loadingScene);
        }

        // This runs after NotifyCampaignLevelStarted, so a progressing load into a campaign level
        // ends with the level-played key removed again.
        if (progressLevel) {
            GameSavedData.ClearLevelPlayed();
        }

        Instance.LevelToLoad = levelNameToLoad;
        Application.LoadLevel (GameLevelNames.SceneLoader);
        CameraSettings.Instance.restoreBaseSettings();
    }
	
	public void SetGameState(GameState _newGameState)
    {
        currentGameState = _newGameState;
    }
	
    public GameState GetGameState()
    {
        return currentGameState;
    }

	/// <summary>
	/// A setup object without HeroSetupForLevel yields PlayerCharacterType.Empty.
	/// </summary>
	public PlayerCharacterType GetPlayerCharacterTypeForLevel()
    {
        var setup = LevelSetupObject.GetComponent<HeroSetupForLevel>();
		if (null != setup)
			return setup.getCharacterType();
		else
			return PlayerCharacterType.Empty;
	}

	public bool IsUnitAdequateForPlayer(string unit)
	{
		BoardEntityType type = (BoardEntityType)System.Enum.Parse(typeof(BoardEntityType), unit);
		return IsUnitAdequateForPlayer(type);
	}

	/// <summary>
	/// Example: if the build index is at least FIGHT_MAP_LEVEL_ID and the current character is
	/// Mage, Ghost returns true while Templar returns false. Any character other than the three
	/// listed rejects every unit.
	/// </summary>
	public bool IsUnitAdequateForPlayer(BoardEntityType _type)
	{
		if(Application.loadedLevel < FIGHT_MAP_LEVEL_ID)
			return true;

		else if(PlayerData.Instance.Stats.CurrentCharacter == PlayerCharacterType.Paladin)
		{
			if(	_type == BoardEntityType.Crossbowman ||
				_type == BoardEntityType.Pesant ||
				_type == BoardEntityType.Templar)
				return true;
			else
				return false;
		}
		else if(PlayerData.Instance.Stats.CurrentCharacter == PlayerCharacterType.Mage)
		{
			if(	_type == BoardEntityType.DeathAngel ||
				_type == BoardEntityType.Ghost ||
				_type == BoardEntityType.Undead)
				return true;
			else
				return false;
		}
		else if(PlayerData.Instance.Stats.CurrentCharacter == PlayerCharacterType.Elf)
		{
			if(	_type == BoardEntityType.ElfCrossbowman ||
				_type == BoardEntityType.ElfAssassin ||
				_type == BoardEntityType.Troll)
				return true;
			else
				return false;
		}

		return false;
	}

	[SerializeField] private Object playerPaladinPrefab;
	[SerializeField] private Object playerMagePrefab;
	[SerializeField] private Object playerElfPrefab;

	/// <summary>
	/// Instantiates the prefab for the level's character type and records that type before loadData
	/// runs. It then moves the new player to the respawn point, which also stores that point and
	/// plays the spawn animation. Finally it updates the controller, places the companion and
	/// followers, and hands the asynchronous save to the Delay extension with 1f.
	/// </summary>
	public void CreatePlayer()
	{
		GameObject _player = null;

		PlayerCharacterType _playerType = GetPlayerCharacterTypeForLevel();
		switch (_playerType)
		{	
		case PlayerCharacterType.Elf:
			_player = (GameObject)Instantiate(playerElfPrefab);
			break;
		case PlayerCharacterType.Mage:
			_player = (GameObject)Instantiate(playerMagePrefab);
			break;
		case PlayerCharacterType.Paladin:
			_player = (GameObject)Instantiate(playerPaladinPrefab);
			break;
        default:
            Debug.LogError("Tworzac postac gracza, musi byc okreslony jego typ! Stos: " + StackTraceUtility.ExtractStackTrace());
            break;
		}

		PlayerData.Instance.Stats.CurrentCharacter = _playerType;
        PlayerData.Instance.loadData();

		_player.name = "Player";
		player = _player.GetComponent<PlayerEntity>();

		// Must come after the player is assigned above, because transfomPlayerTo reads
		// GameMaster.Instance.Player.
		respawnManager.transfomPlayerTo(respawnManager.RespawnPoint);
        player.GetComponent<PlayerControllerAttribute> ().updateController(); 
        
        player.SetAnnPositionToPlayer();
        FollowingCharacterAttribute.SetFollowersPositionToPlayer();
        this.Delay(PlayerData.Instance.saveDataAsynchronously, 1f);
    }
	
	/// <summary>
	/// Does nothing when no player exists. inputOnly turns off only the input and leaves the
	/// controller active.
	/// </summary>
	public void DisablePlayerController(bool inputOnly = false)
	{
		if(player != null)
        {
			if (inputOnly)
				player.GetComponent<PlayerControllerAttribute>().ControlInput.DisableInputOnly ();
			else
            	player.GetComponent<PlayerControllerAttribute>().deactivate();
        }
	}

    /// <summary>
    /// Dereferences player without a null check, so it requires an existing player; input types
    /// other than TapControl are left untouched.
    /// </summary>
    public void DiscardLastInput()
    {
        TapControl control = player.GetComponent<PlayerControllerAttribute>().ControlInput as TapControl;
        if (control != null)
        {
            control.discardLastInput();
        }
    }
    
    /// <summary>
    /// Activating first and then disabling input leaves the controller running but deaf to input
    /// when withInput is false.
    /// </summary>
    public void EnablePlayerController(bool withInput = true)
    {
		if(player != null)
        {
            player.GetComponent<PlayerControllerAttribute>().activate();
			if (!withInput)
				player.GetComponent<PlayerControllerAttribute>().ControlInput.DisableInputOnly ();

        }
	}
    
    /// <summary>
    /// All state changes wait for the pre-battle camera twirl to finish. The battle itself starts
    /// in PrepareBattleArena, which reads the arena, npcFought and randomElementsCount stored here.
    /// </summary>
    public void StartFight(GameObject _battleArena, FightPropertiesNPC _npc, int _elementsCount = 0, bool hideRetreat = false)
    {
        CameraManager.Instance.twirlPreBattle(() => {

            currentGameState = GameState.FIGHT;
            GameGUIController.Instance.CharacterCardGUI.close();
            GameGUIController.Instance.HUD.disable();
            GameGUIController.Instance.BattleGUI.setRetreatStatus(hideRetreat);
            TextPopperSpawner.Instance.DestroyAll();

            SetBattleArenaAndActivate(_battleArena);
            randomElementsCount = _elementsCount;
            SetNPCAndDisable(_npc);
        });
    }
    
    public void EndFight(BattleMaster.BattleResult _result)
    {
        currentGameState = GameState.WORLD_MAP;
        // Wrapped so it can be handed to the fade-in as its completion callback.
        System.Action externalMethod = ()=> { NotifyReturnToWorldAfterFight(_result);  };
        // The coroutine's first step is yield return null, so NotifyFightEnd below runs before any
        // world-map restoration.
        StartCoroutine(SwitchToWorldMap(externalMethod));
        NotifyFightEnd(_result);
    }
    
    /// <summary>
    /// A normal fight records where the player stood in the world, starts BattleMaster with the
    /// fought NPC and deactivates the world controller. Hot-seat and test fights start their own
    /// battle and show arena object 0. The fight camera is activated in every case.
    /// </summary>
    public void PrepareBattleArena()
    {
        if(!hotSeatsGame && !testGame)
        {
            // SwitchToWorldMage reads this position back after the fight.
            lastPlayerWorldPosition = player.transform.position;
            BattleMaster.Instance.startBattle(npcFought, null, randomElementsCount);
            SwitchToBattleMage();
        }
        else
        {
            // A hot-seat or test battle has no StartFight: its FIGHT state begins with the battle.
            currentGameState = GameState.FIGHT;
            if(hotSeatsGame)
            {
                HotSeatsData.Instance.startBattle();
            }
            else
            {
                FightTests.Instance.startBattle();
            }
            BattleArenaLevelHelper.Instance.Arena.getArenaObject(0).SetActive(true);
        }
        CameraManager.Instance.activateFightCamera();
    }
    
    public void PauseGame()
    {
        IsPaused = true;
        // Skipped if no player exists, for example in menus.
        if (player != null)
            player.GetComponent<PlayerControllerAttribute>().DiscardLastInput();
        if (GetGameState() == GameState.WORLD_MAP)
        {
            WorldEntity.AllFreezePosition();
        }
        if (GetGameState() == GameState.FIGHT)
        {
            BoardEntity.AllFreezePosition(true);
        }
    }
    
    /// <summary>
    /// OnLevelWasLoaded calls this at its end, so every scene load leaves IsPaused false.
    /// </summary>
    public void UnpauseGame()
    {
        IsPaused = false;
        if (GetGameState() == GameState.WORLD_MAP)
        {
            WorldEntity.AllUnFreezePosition();
        }
        if (GetGameState() == GameState.FIGHT)
        {
            BoardEntity.AllUnFreezePosition();
        }
    }
    
    public bool IsCurrentlyACampaignLevel()
    {
        return GameLevelNames.IsACampaignLevel(Application.loadedLevelName);
    }

    public bool IsCurrentlyAAct1Level()
    {
        return GameLevelNames.IsAAct1Level(Application.loadedLevelName);
    }

    public bool IsCurrentlyAAct2Level()
    {
        return GameLevelNames.IsAAct2Level(Application.loadedLevelName);
    }

    public bool IsCurrentlyAAct3Level()
    {
        return GameLevelNames.IsAAct3Level(Application.loadedLevelName);
    }

    public bool IsCurrentlyAPrologueLevel()
    {
        string currentLevelName = Application.loadedLevelName;
        bool answear = false;

        // An exact, case-sensitive name match against the Prologue scene name.
        if (currentLevelName.Equals(GameLevelNames.Prologue))
            answear = true;

        return answear;
    }

    public void LoadMainMenu()
    {
        SetGameState(GameState.MENU);
        LoadLevel (GameLevelNames.MainMenu, false);
    }

    private void NotifyFightEnd(BattleMaster.BattleResult _result)
    {
        if(null != OnFightEnded) {
            OnFightEnded(_result);
        }    
    }

    private void NotifyReturnToWorldAfterFight(BattleMaster.BattleResult _result)
    {
        if(null != OnReturnToWorldAfterFight) {
            OnReturnToWorldAfterFight(_result);
        }    
    }

    /// <summary>
    /// Each end-of-frame wait spreads the arena, map, GUI and entity changes over separate frames
    /// while the screen is faded out. The fade-in receives the callback that fires
    /// OnReturnToWorldAfterFight, and progress is saved only after the fade-in time has passed.
    /// </summary>
    private IEnumerator SwitchToWorldMap(System.Action toDoWhenSwitchIsCompleted = null)
    {
        yield return null;
        GameGUIController.Instance.FadeController.FadeOut(null, ScreenFadeController.FadeDecoType.AnimBattleIn);
        yield return new WaitForSeconds(GameGUIController.Instance.FadeController.FadeTime);

        BattleMaster.Instance.disableControllers();

        // Hides both the arena picked for this fight and the shared battle arena object, and only
        // then shows the world map object.
        battleArenaObject.SetActive(false);
        BattleArenaLevelHelper.Instance.Arena.BattleArenaObject.SetActive(false);

        yield return new WaitForEndOfFrame();
        BattleArenaLevelHelper.Instance.Arena.WorldMapObject.SetActive(true);

        yield return new WaitForEndOfFrame();
        GameGUIController.Instance.BattleGUI.disable();

        yield return new WaitForEndOfFrame();
        GameGUIController.Instance.HUD.enable();

        randomElementsCount = 0;
        yield return new WaitForEndOfFrame();
        WorldEntity.AllUnFreezePosition();

        SwitchToWorldMage();
        CameraManager.Instance.activateWorldCamera();

        GameGUIController.Instance.FadeController.FadeIn(toDoWhenSwitchIsCompleted, ScreenFadeController.FadeDecoType.AnimBattleOut);
        yield return new WaitForSeconds(GameGUIController.Instance.FadeController.FadeTime);

        PlayerData.Instance.saveData();
    }
    
    private void SetNPCAndDisable(FightPropertiesNPC _npc)
    {
        npcFought = _npc;
    }
    
    private void SetBattleArenaAndActivate(GameObject _battleArena)
    {
        battleArenaObject = _battleArena;
        // With no arena given, Random.Range(0, 3) picks index 0, 1 or 2, since the upper bound is
        // exclusive.
        if (battleArenaObject == null)
        {
            battleArenaObject = BattleArenaLevelHelper.Instance.Arena.getArenaObject(UnityEngine.Random.Range(0, 3));
        }
        battleArenaObject.SetActive(true);
        // The parent is activated as well; the arena must have a parent transform.
        battleArenaObject.transform.parent.gameObject.SetActive(true);
    }
    
    private void SwitchToBattleMage()
    {
        player.GetComponent<PlayerControllerAttribute>().deactivate();
    }

    private void SwitchToWorldMage()
    {
        player.GetComponent<PlayerMage>().Disable(false);
        player.GetComponent<PlayerControllerAttribute>().activate();
        // Lifts the player slightly above the recorded spot: a saved position of (10, 0, 5)
        // becomes (10, 0.25, 5).
        player.transform.position = lastPlayerWorldPosition + Vector3.up * 0.25f;
        Player.SetAnnPositionToPlayer();
        FollowingCharacterAttribute.SetFollowersPositionToPlayer();
    }

    /// <summary>
    /// Unity calls this after every scene load, including the scene loader scene that LoadLevel
    /// opens first.
    /// </summary>
    void OnLevelWasLoaded(int _levelIndex)
    {       
        // Heading anywhere but the hot-seat scene clears the hot-seat and test flags so they don't
        // leak into the next session (the scene loader on the way to the hot-seat scene keeps them).
        if (!GameLevelNames.HotSeat.Equals(LevelToLoad)) {
            Instance.HotSeats = false;
            Instance.TestGame = false;
        }
        if (GameLevelNames.IsAGameplayLevel(Application.loadedLevelName) && FreeCameraAccelerometerInput.Instance != null) {
            FreeCameraAccelerometerInput.Instance.RecalibrateZeroPoint();
        }

        if (null != GameGUIController.Instance) {
            GameGUIController.Instance.FadeController.FadeIn(null, ScreenFadeController.FadeDecoType.Default);
        }

        // Only the arrival of the target scene runs the setup, so the intermediate scene loader
        // load skips it.
        if (Application.loadedLevelName == LevelToLoad)
        {
            LoadLevelSetupObject();

            if (GameLevelNames.IsACampaignLevel(LevelToLoad))
            {
                // Only campaign levels spawn a player; every other target resets LevelToLoad to
                // the level captured in Start.
                respawnManager.spawnPlayer();
            }
            else
            {
                LevelToLoad = baseLevelToLoad;
            }
            
            levelReloading = false;
            isRestartingLevel = false;
    
            if(LevelToLoad.Equals(GameLevelNames.HotSeat))
            {
                currentGameState = GameState.FIGHT;
            }
        }
        UnpauseGame();
    }
    
    /// <summary>
    /// Runs from Awake, so both managers exist before any Start method can use them.
    /// </summary>
    private void Initialize()
    {
        Shader.EnableKeyword("MOBILE");
        checkpointsManager = new CheckpointsManager();
        respawnManager = new RespawnManager();
    }
    
    void Awake()
    {
        _instance = this;
        Initialize();
    }
    
    void Start()
    {
        baseLevelToLoad = LevelToLoad;
    }

    /// <summary>
    /// Restores the level-start copy of the player data and saves it, so a restart begins from that
    /// data.
    /// </summary>
    private void ClearLevelState()
    {
        GameSavedData.ClearLevelPlayed();
        respawnManager.ClearRespawnData();
        PlayerData.Instance.loadLevelStartDataCopy();
        PlayerData.Instance.saveData();
    }

    /// <summary>
    /// Formats the level id as two digits, so id 4 loads StartData/Level_04 and id 0 loads
    /// StartData/Level_00. Level_Empty is used when no prefab with that name exists. The instance
    /// is stored through the private LevelSetupObject setter.
    /// </summary>
    private void LoadLevelSetupObject()
    {
        Object levelPrefab = Resources.Load("StartData/Level_" + Instance.LoadedGameLevel.ToString("00")); 
        if (null == levelPrefab) {
            levelPrefab = Resources.Load("StartData/Level_Empty");
        }
        LevelSetupObject = Instantiate (levelPrefab) as GameObject;
    }

    /// <summary>
    /// Adds 1 to the act-one stat when the target is act2, and 1 to the act-two stat when the
    /// target is act3.
    /// </summary>
    private void UpdateProgressLevelAchievement(AllScenes from, AllScenes to)
    {
        bool openedAct2 = to == AllScenes.act2;
        if (openedAct2) {
            AchievementManager.Instance.AddValueToStats(AchievementKeys.Finnish_Act_One, 1);
        }
        bool openedAct3 = to == AllScenes.act3;
        if (openedAct3) {
            AchievementManager.Instance.AddValueToStats(AchievementKeys.Finnish_Act_Two, 1);
        }
    }
}
