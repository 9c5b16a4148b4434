/*
 * Base component that gives a custom camera trigger one camera properties set, whatever its
 * concrete type.
 */
using UnityEngine;

public abstract class CustomCameraPropertiesHolder : MonoBehaviour
{
    public abstract CameraProperties CameraProperties
    {
        get;
    }
}
