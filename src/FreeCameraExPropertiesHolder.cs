/*
 * Gives a custom camera trigger its serialized free-camera properties through the base holder
 * property.
 */
using UnityEngine;

public class FreeCameraExPropertiesHolder : CustomCameraPropertiesHolder
{
    [SerializeField]
    private FreeCameraExProperties properties;

    public override CameraProperties CameraProperties
    {
        get
        {
            return properties;
        }
    }
}
