/*
 * Gives the rest of the game one static way to reach the level's GUI parts, set in the inspector
 * and exposed read-only. Awake only records the instance; Start, which comes after every Awake in
 * the scene, initializes five parts in a fixed order.
 */
using UnityEngine;

/// <summary>
/// The GUI root of a level: every GUI part the game reaches through Instance. It initializes the
/// controllers that nothing else initializes; the others set themselves up when shown.
/// </summary>
public class GameGUIController : MonoBehaviour
{
	/// <summary>
	/// Null until an Awake runs; each Awake overwrites it, so the most recently woken GUI root is
	/// the one returned.
	/// </summary>
	private static GameGUIController _instance;
	public static GameGUIController Instance { get { return _instance; } }

	[SerializeField]
	private HUDController hud;
	[SerializeField]
	private PauseGUIController pauseGUI;
	[SerializeField]
	private BattleGUIController battleGUI;
	[SerializeField]
	private BattlePopupController battlePopup;
	[SerializeField]
	private DialogueController dialoguesGUI;
	[SerializeField]
	private CharacterCardController characterCardGUI;
	/// <summary>
	/// unlockedPopup and popup share a type but are separate fields, each with its own property and
	/// each initialized in Start.
	/// </summary>
	[SerializeField]
	private UnlockedPopupController unlockedPopup;
	[SerializeField]
	private UnlockedPopupController popup;
	[SerializeField]
	private TutorialController tutorial;
	[SerializeField]
	private Tutorial2Controller tutorial2;
	[SerializeField]
	private ScreenFadeController fadeController;
	[SerializeField]
	private NGUIInputBlocker inputBlocker;
	[SerializeField]
	private GameObject connectPoints;
	[SerializeField]
	private GameObject helperTexture;
	[SerializeField]
	private RateAppController rateAppPopup;

	public HUDController HUD { get { return hud; } }
	public PauseGUIController PauseGUI { get { return pauseGUI; } }
	public BattleGUIController BattleGUI { get { return battleGUI; } }
	public BattlePopupController BattlePopup { get { return battlePopup; } }
	public DialogueController DialoguesGUI { get { return dialoguesGUI; } }
	public CharacterCardController CharacterCardGUI { get { return characterCardGUI; } }
	public UnlockedPopupController UnlockedPopup { get { return unlockedPopup; } }
	public UnlockedPopupController Popup { get { return popup; } }
	public TutorialController Tutorial { get { return tutorial; } }
	public Tutorial2Controller Tutorial2 { get { return tutorial2; } }
	public ScreenFadeController FadeController { get { return fadeController; } }
	public NGUIInputBlocker InputBlocker { get { return inputBlocker; } }
	public GameObject ConnectPoints { get { return connectPoints; } }
	public GameObject HelperTexture { get { return helperTexture; } }
	public RateAppController RateAppPopup { get { return rateAppPopup; } }

	private void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Runs after every Awake, since DialogueController.initialize hands its camera to CameraManager.
	/// </summary>
	private void Start()
	{
		// The dialogue GUI goes first; the two popups come last.
		dialoguesGUI.initialize();
		// Only the battle GUI's results part is initialized here, not the battle GUI itself.
		battleGUI.BattleResults.initialize();
		tutorial2.initialize();
		unlockedPopup.initialize();
		popup.initialize();
	}
}
