/*
 * Keeps its object active only in a debug build running on a mobile platform; in any other case
 * Awake deactivates it.
 */
using UnityEngine;

public class MobileDebugNode : MonoBehaviour 
{
	#region Properties
	private static bool IsCurrentlyMobilePlatform
	{
		get
		{
			return Application.isMobilePlatform;
		}
	}
	#endregion

	#region Unity API
	private void Awake()
	{
		if( !Debug.isDebugBuild || !IsCurrentlyMobilePlatform )
		{
			gameObject.SetActive( false );
		}
	}
	#endregion

}
