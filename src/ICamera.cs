/*
 * A camera with settable properties and a way to restore its default settings.
 */
using UnityEngine;

public interface ICamera 
{
	CameraProperties Properties { get; set; }
	
	void SetDefaultCameraSettings();
}
