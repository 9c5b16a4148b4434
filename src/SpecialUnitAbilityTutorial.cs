/*
 * Pulses the special unit button during fights until the tutorial is stored as done. Start
 * destroys the component when the stored key is 1; otherwise it writes 0 and resets the tweens.
 * Update turns the ping-pong tweens on every frame the button exists and is active, and
 * EndSpecialUnitAbilityTutorial saves 1 and tears down.
 */
using UnityEngine;

public class SpecialUnitAbilityTutorial : MonoBehaviour {
	
	
	private static readonly string SPECIAL_UNIT_ABILITY_TUTORIAL = "SpecialUnitAbilityTutorial";
			
	[SerializeField]
	private GameObject specialUnitButton;
	[SerializeField]
	private TweenColor specialUnitButtonTweenColor;
	[SerializeField]
	private TweenScale specialUnitButtonTweenScale;
	
	private void Start () 
	{
		if(StoredData.HasKey(SPECIAL_UNIT_ABILITY_TUTORIAL) && StoredData.LoadIntValue(SPECIAL_UNIT_ABILITY_TUTORIAL) == 1)
		{
			DestroyTutorial();
			return;
		}
		
		StoredData.SaveIntValue(SPECIAL_UNIT_ABILITY_TUTORIAL, 0);
		TurnOffTweens();
	}
	
	private void Update () 
	{
		if(GameMaster.Instance.CurrentGameState != GameMaster.GameState.FIGHT)
			return;

		if(specialUnitButton == null)
			return;
		
		if(specialUnitButton.activeSelf == false)
			return;

		TurnOnTweens();
	}
	
	/// <summary>
	/// Saves completion without condition, whether or not the pulse was ever shown.
	/// </summary>
	private void EndSpecialUnitAbilityTutorial ()
	{
		StoredData.SaveIntValue(SPECIAL_UNIT_ABILITY_TUTORIAL, 1);
		DestroyTutorial();
	}
	
	
	private void DestroyTutorial()
	{
		TurnOffTweens();
		// Removes only this component; the button object stays.
		Destroy(this);
	}
	
	private void TurnOnTweens()
	{
		if(specialUnitButtonTweenScale != null)
		{
			specialUnitButtonTweenScale.enabled = true;
			specialUnitButtonTweenScale.style = UITweener.Style.PingPong;
		}
		
		if(specialUnitButtonTweenColor != null)
		{
			specialUnitButtonTweenColor.enabled = true;
			specialUnitButtonTweenColor.style = UITweener.Style.PingPong;
		}
	}
	
	private void TurnOffTweens()
	{
		if(specialUnitButtonTweenScale != null)
		{
			specialUnitButtonTweenScale.enabled = false;
			// Resets scale and colour to their start values before the single reverse play, so the
			// button leaves the pulse at its original look.
			specialUnitButtonTweenScale.scale = specialUnitButtonTweenScale.from;
			specialUnitButtonTweenScale.style = UITweener.Style.Once;
			specialUnitButtonTweenScale.Play(false);
		}
		
		if(specialUnitButtonTweenColor != null)
		{
			specialUnitButtonTweenColor.enabled = false;
			specialUnitButtonTweenColor.color = specialUnitButtonTweenColor.from;
			specialUnitButtonTweenColor.style = UITweener.Style.Once;
			specialUnitButtonTweenColor.Play(false);
		}
	}
}
