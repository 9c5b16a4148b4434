/*
 * Deactivates its object outside debug builds; in debug builds it keeps the object across scene
 * loads when permamentNode is set.
 */
using UnityEngine;

public class DebugNode : MonoBehaviour 
{
	[SerializeField]
	private bool permamentNode = true;

	void Awake()
	{
		if( !Debug.isDebugBuild )
		{
			gameObject.SetActive( false );
		}
		else
		{
			if( permamentNode )
			{
				DontDestroyOnLoad( this.gameObject );
			}
		}
	}
}
