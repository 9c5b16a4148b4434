/*
 * Works like the plain camera trigger, but reads the properties from a holder component. On entry
 * it saves the current properties, tells the holder's properties the world camera's transform, and
 * then applies them. On exit it restores the saved set when that option is on.
 */
using UnityEngine;

public class CustomCameraTrigger : MapTrigger
{
    [SerializeField]
    private CustomCameraPropertiesHolder propertiesHolder;

    private CameraProperties oldProperties;

    [SerializeField]
    private bool returnToOldCameraWhenExit = true;

    protected override void playerEntered(GameObject _player)
    {
        oldProperties = CameraSettings.Instance.WorldCamera;
        propertiesHolder.CameraProperties.NotyfyPropertiesSet(CameraManager.Instance.WorldCamera.transform);
        CameraSettings.Instance.WorldCamera = propertiesHolder.CameraProperties;
    }

    protected override void playerExited(GameObject _player)
    {
        if (returnToOldCameraWhenExit)
        {
            CameraSettings.Instance.WorldCamera = oldProperties;
        }
    }
}
