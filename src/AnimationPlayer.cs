/*
 * Drives a cutscene through the Animator's "Play" boolean and tells listeners through OnPlay and
 * OnStop. Stopping clears the flag and raises OnStop. It then queues each listed object to be
 * deactivated after a delay.
 */
using UnityEngine;
using UnityExtentions;

public class AnimationPlayer : MonoBehaviour 
{
	#region Events & Serialize Fields
	
	[SerializeField]
	private Animator animator;
	
	
	public System.Action OnPlay;
	public System.Action OnStop;
	
	[SerializeField]
	private GameObject[] toDeactivateOnStopEvent = new GameObject[0];

	#endregion
	
	
	[SerializeField]
	private float deactivationDelayNeededToAvoidGameCrash = 0.5f;
	
	
	#region Initialization Methods
	
	public AnimationPlayer()
	{ }
	
	#endregion
	
	private void Awake()
	{
	}
	
	public void Play()
	{
		this.animator.SetBool("Play", true);
		NotifyPlay();
	}
	
	public void Stop()
	{
		this.animator.SetBool("Play", false);
		NotifyStop();
		DeactivateGameObjects();
	}
	
	
	private void NotifyPlay()
	{
		if(OnPlay != null)
		{
			OnPlay();
		}
	}
	
	private void NotifyStop()
	{
		if(OnStop != null)
		{
			OnStop();
		}
	}
	
	private void DeactivateGameObjects()
	{
	
		foreach(GameObject o in toDeactivateOnStopEvent)
		{
			GameObject objectCopy = o;
			
			// The copy gives each queued lambda its own reference, so each lambda deactivates its
			// own object, whatever the foreach capture rules of the language version.
			this.Delay(() =>
			{
				objectCopy.SetActive(false);
			}, this.deactivationDelayNeededToAvoidGameCrash);
		}
	}
}
