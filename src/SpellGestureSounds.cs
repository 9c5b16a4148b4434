/*
 * Plays spell feedback sounds by listening to the SpellRenderer and SpellsController on the same
 * object: a swipe sound while a gesture is drawn, and success or failure sounds when a cast
 * resolves.
 */
using UnityEngine;


/// <summary>
/// Spell gesture sounds.
/// Plays sound effects for various aspects of spell casting
/// Requires physical actoins get notified from SpelllController 
/// </summary>
[RequireComponent(typeof(SpellRenderer))]
[RequireComponent(typeof(SpellsController))]

public class SpellGestureSounds : MonoBehaviour 
{
	private static SpellGestureSounds _Instance;
	private SpellRenderer spellRenderer;
	private SpellsController spellsController;
	
	public static SpellGestureSounds Instance { get { return _Instance ;}}

	void PlayCastStartSound()
	{
		MasterAudio.PlaySound(SoundsSettings.Instance.SpellSwipe);
	}
	
	void PlayCastSuccessfulSound(Spell spell)
	{
		MasterAudio.PlaySound(SoundsSettings.Instance.CastSuccessful);
	}

	void PlayCastFailedSound(Spell spell)
	{
		MasterAudio.PlaySound(SoundsSettings.Instance.CastFailed);
	}
	
	void Awake()
	{
		spellRenderer = GetComponent<SpellRenderer>();
		// WhenDrawingContinues fires on every finger move while drawing is enabled, so the swipe
		// sound is requested once per move event.
		spellRenderer.WhenDrawingContinues += PlayCastStartSound;


		spellsController = GetComponent<SpellsController>();
		spellsController.OnSpellCasted += PlayCastSuccessfulSound;
		spellsController.OnSpellFailed += PlayCastFailedSound;

	}


}
