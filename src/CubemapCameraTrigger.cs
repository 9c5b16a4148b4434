/*
 * Polls two keys every frame and asks the cubemap camera for a single render or for a serial
 * render. GetKey is true on every frame the key is held down, so holding a key issues a render
 * request on each of those frames.
 */
using UnityEngine;

public class CubemapCameraTrigger : MonoBehaviour 
{
	[SerializeField]
	private CubemapCamera cubemapCamera;

	[SerializeField]
	private KeyCode triggeringButton = KeyCode.P;

	[SerializeField]
	private KeyCode triggerSerialShotButton = KeyCode.O;

	[SerializeField]
	private float previewTime = 10f;

	[SerializeField]
	private int numberOfSerialShots = 600;

	private void Update()
	{
		if( Input.GetKey( triggeringButton ) )
		{
			cubemapCamera.Render( this.previewTime );
		}

		if( Input.GetKey( triggerSerialShotButton ) )
		{
			cubemapCamera.SerialRender( this.numberOfSerialShots );
		}
	}
}
