/*
 * Gives a custom camera trigger its serialized fixed-camera properties through the base holder
 * property.
 */
using UnityEngine;

public class FixedCameraExPropertiesHolder : CustomCameraPropertiesHolder
{
    [SerializeField]
    private FixedCameraExProperties properties;

    public override CameraProperties CameraProperties
    {
        get
        {
            return properties;
        }
    }
}
