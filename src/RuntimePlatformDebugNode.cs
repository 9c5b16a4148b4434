/*
 * Deactivates its object in Awake unless this is a debug build running on the platform chosen in
 * the inspector.
 */
using UnityEngine;

public class RuntimePlatformDebugNode : MonoBehaviour 
{
	#region Data
	[SerializeField]
	private RuntimePlatform showForPlatform;
	#endregion

	#region Unity API
	private void Awake()
	{
		if( !Debug.isDebugBuild || Application.platform != this.showForPlatform )
		{
			gameObject.SetActive( false );
		}
	}
	#endregion
}
