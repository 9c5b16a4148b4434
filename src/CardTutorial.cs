/*
 * Pulses the card button during fights until the tutorial is stored as done. Start removes the
 * component at once if the stored key already holds 1; otherwise it writes 0 and resets the
 * tweens. Update switches the ping-pong tweens on while the button is shown and the player owns at
 * least one card, and EndCardTutorial records 1 and tears down.
 */
using UnityEngine;

public class CardTutorial : MonoBehaviour {
			
	private static readonly string CARD_TUTORIAL = "CardTutorial";
	
	[SerializeField] 
	private GameObject cardButton;
	[SerializeField]
	private TweenColor cardButtonTweenColor;
	[SerializeField]
	private TweenScale cardButtonTweenScale;

	/// <summary>
	/// Set once the pulse has actually been shown; EndCardTutorial does nothing before that, so
	/// completion cannot be saved unseen.
	/// </summary>
	private bool isActive = false;

	private void Start () 
	{
		if(StoredData.HasKey(CARD_TUTORIAL) && StoredData.LoadIntValue(CARD_TUTORIAL) == 1)
		{
			DestroyTutorial();
			return;
		}
		
		StoredData.SaveIntValue(CARD_TUTORIAL, 0);
		TurnOffTweens();
	}

	private void Update () 
	{
		if(GameMaster.Instance.CurrentGameState != GameMaster.GameState.FIGHT)
			return;

		if(cardButton == null)
			return;
		
		if(cardButton.activeSelf == false)
			return;
		
		if(PlayerData.Instance.PlayerCardsNames.Count == 0)
			return;

		isActive = true;
		TurnOnTweens();
	}
	
	private void EndCardTutorial ()
	{
		if(isActive == false)
			return;
			
		StoredData.SaveIntValue(CARD_TUTORIAL, 1);
		DestroyTutorial();
	}
	
	private void DestroyTutorial()
	{
		TurnOffTweens();
		// Destroys only this component and leaves the button and its tweens in place.
		Destroy(this);
	}
	
	private void TurnOnTweens()
	{
		if(cardButtonTweenScale != null)
		{
			cardButtonTweenScale.enabled = true;
			cardButtonTweenScale.style = UITweener.Style.PingPong;
		}
		
		if(cardButtonTweenColor != null)
		{
			cardButtonTweenColor.enabled = true;
			cardButtonTweenColor.style = UITweener.Style.PingPong;
		}
	}
	
	private void TurnOffTweens()
	{
		if(cardButtonTweenScale != null)
		{
			cardButtonTweenScale.enabled = false;
			cardButtonTweenScale.style = UITweener.Style.Once;
			cardButtonTweenScale.Play(false);
		}
		
		if(cardButtonTweenColor != null)
		{
			cardButtonTweenColor.enabled = false;
			cardButtonTweenColor.style = UITweener.Style.Once;
			cardButtonTweenColor.Play(false);
		}
	}
}
