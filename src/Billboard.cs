/*
 * Turns the object to face the main camera every frame, using the camera's up vector. The loop
 * runs from Start and again whenever the object becomes visible, and it stops when the object
 * becomes invisible.
 */
using UnityEngine;
using System.Collections;

public class Billboard : MonoBehaviour
{
	private Transform cam;

	private void OnBecameVisible() 
	{
		StartCoroutine( Billboarding() );
	}
	
	private void OnBecameInvisible() 
	{
		StopAllCoroutines();
	}

	void Start() 
	{
		cam = CameraManager.Instance.MainCamera.transform;
		StartCoroutine( Billboarding() );
	}
	
	IEnumerator Billboarding()
	{
		while(true)
		{
			transform.LookAt(cam, cam.up);
			yield return null;
		}
	}
}
