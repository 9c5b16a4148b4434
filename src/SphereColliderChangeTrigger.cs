/*
 * When the player enters this map trigger, it sets a target sphere collider to a preset center,
 * radius and trigger flag.
 */
using UnityEngine;

public class SphereColliderChangeTrigger : MapTrigger
{
    [SerializeField]
    private SphereCollider targetCollider;

    [SerializeField]
    private Vector3 centerAfterPlayerEnter = new Vector3(0f, 0.5f, 0f);

    [SerializeField]
    private float radiusAfterPlayerEnter = 0.75f;

    [SerializeField]
    private bool isTriggerAfterPlayerEnter = true;


    protected override void playerEntered(GameObject _player)
    {
        SetTargetColliderProperties();
    }

    private void SetTargetColliderProperties()
    {
        // With no target assigned, entering does nothing; the defaults are center (0, 0.5, 0),
        // radius 0.75 and trigger on.
        if (null != targetCollider)
        {
            targetCollider.center = centerAfterPlayerEnter;
            targetCollider.radius = radiusAfterPlayerEnter;
            targetCollider.isTrigger = isTriggerAfterPlayerEnter;
        }
    }
}
