using UnityEngine;

/// <summary>
/// Plays the referenced ManagedSound on whichever Unity lifecycle or trigger callbacks are switched
/// on in the inspector. Each flag is checked on its own, so several can fire for one object.
/// </summary>
public class ManagedSoundTrigger : MonoBehaviour
{
	[SerializeField]
	ManagedSound sound;
	
	[SerializeField]
	bool playOnAwake;
	
	[SerializeField]
	bool playOnStart;
	
	[SerializeField]
	bool playOnDestroy;
	
	[SerializeField]
	bool playOnEnabled;
	
	[SerializeField]
	bool playOnDisabled;
	
	[SerializeField]
	bool playOnTriggerEnter;
	
	[SerializeField]
	bool playOnTriggerExit;

	void Awake()
	{	Debug.Log(gameObject.name + " nie kozysta z eventow MasterAudio - prosze o zgloszenie do Zenobiusz");
		if (playOnAwake)
		{
			sound.Play();
		}
	}
	
	void Start()
	{
		if (playOnStart)
		{
			sound.Play();
		}
	}
	
	void OnDestroy()
	{
		if (playOnDestroy)
		{
			sound.Play();
		}
	}
	
	void OnEnable()
	{
		if (playOnEnabled)
		{
			sound.Play();
		}
	}
	
	void OnDisable()
	{
		if (playOnDisabled)
		{
			sound.Play();
		}
	}
	
	void OnTriggerEnter()
	{
		if (playOnTriggerEnter)
		{
			sound.Play();
		}
	}
	
	void OnTriggerExit()
	{
		if (playOnTriggerExit)
		{
			sound.Play();
		}
	}
}
