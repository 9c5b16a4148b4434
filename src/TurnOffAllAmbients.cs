/*
 * When onLevelEnd is set and the scene just loaded is the scene loader, stops all sounds in every
 * MasterAudio group.
 */
using UnityEngine;

public class TurnOffAllAmbients : MonoBehaviour
{
	[SerializeField]
	private bool onLevelEnd;

	private void OnLevelWasLoaded( int level )
	{
		if( !onLevelEnd )
			return;

		if( Application.loadedLevelName == GameMaster.Instance.GameLevelNames.SceneLoader )
		{
			foreach( string groupName in MasterAudio.Instance.GroupNames )
				MasterAudio.StopAllOfSound( groupName );
		}
	}
}
