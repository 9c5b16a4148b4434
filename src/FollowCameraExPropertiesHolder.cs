/*
 * Gives a custom camera trigger its serialized follow-camera properties through the base holder
 * property.
 */
using UnityEngine;

public class FollowCameraExPropertiesHolder : CustomCameraPropertiesHolder
{
    [SerializeField]
    private FollowCameraExProperties properties;

    public override CameraProperties CameraProperties
    {
        get
        {
            return properties;
        }
    }
}
