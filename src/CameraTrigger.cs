/*
 * Swaps the world camera's properties for the serialized set while the player is inside this
 * trigger. The previous set is remembered on entry so that exit can restore it when that option is
 * on.
 */
using UnityEngine;

public class CameraTrigger : MapTrigger
{
    [SerializeField]
    private CameraProperties newProperties;

    private CameraProperties oldProperties;

    [SerializeField]
    private bool returnToOldCameraWhenExit = true;

    protected override void playerEntered(GameObject _player)
    {
        oldProperties = CameraSettings.Instance.WorldCamera;
        CameraSettings.Instance.WorldCamera = newProperties;
    }

    protected override void playerExited(GameObject _player)
    {
        if (returnToOldCameraWhenExit)
        {
            CameraSettings.Instance.WorldCamera = oldProperties;
        }
    }
}
