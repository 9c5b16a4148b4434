/*
 * Returns a VerticalCameraProperties set in the inspector through the base holder's
 * CameraProperties override.
 */
using UnityEngine;

public class VerticalCameraPropertiesHolder : CustomCameraPropertiesHolder
{
    [SerializeField]
    private VerticalCameraProperties properties;

    public override CameraProperties CameraProperties
    {
        get
        {
            return properties;
        }
    }
}
