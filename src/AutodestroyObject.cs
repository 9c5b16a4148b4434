/*
 * Destroys its game object TimeToDestroy seconds after the timer starts. Start begins the timer
 * when StartManually is off, and startDestroy begins it when StartManually is on. When
 * DestroyIfNotVisible is set, the object is also destroyed at once as soon as no camera renders
 * it.
 */
using UnityEngine;
using System.Collections;

public class AutodestroyObject : MonoBehaviour 
{
	[SerializeField]
	private float timeToDestroy = 5.0f;

	public float TimeToDestroy
	{
		get
		{
			return timeToDestroy;
		}
		set
		{
			timeToDestroy = value;
		}
	}

	[SerializeField]
	private bool destroyIfNotVisible = true;

	public bool DestroyIfNotVisible
	{
		get
		{
			return destroyIfNotVisible;
		}
		set
		{
			destroyIfNotVisible = value;
		}
	}

	[SerializeField]
	private bool startManually = true;

	public bool StartManually
	{
		get
		{
			return startManually;
		}
		set
		{
			startManually = value;
		}
	}

	/// <summary>
	/// Does nothing unless StartManually is set, so it never starts a second timer beside the one
	/// Start launched.
	/// </summary>
	public void startDestroy()
	{
		if( this.startManually )
			StartCoroutine( "destroySelf" );
	}

	private void Start()
	{
		if( !this.startManually )
			StartCoroutine( "destroySelf" );
	}

	private IEnumerator destroySelf()
	{
		yield return new WaitForSeconds( this.timeToDestroy );

		Destroy( gameObject );
	}

	private void OnBecameInvisible()
	{
		if( !this.destroyIfNotVisible )
			return;
		
		StopAllCoroutines();
		Destroy( gameObject );
	}
}
