/*
 * Shows or hides its own GameObject; OnForSomeTime activates it and schedules Off after the given
 * delay, 0.5 seconds by default.
 */
using UnityEngine;
using UnityExtentions;

public class NGUIInputBlocker : MonoBehaviour {

	
	public void OnForSomeTime(float timeToTurnOff = 0.5f)
	{
		On ();
		this.Delay (()=>{Off();},timeToTurnOff);		
	}
	
	public void On()
	{
		gameObject.SetActive(true);
	}
	
	public void Off()
	{
		gameObject.SetActive(false);
	}
}
