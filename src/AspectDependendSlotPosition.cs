/*
 * Moves this object along its local X so that its distance from a center point grows or shrinks
 * with the screen's aspect ratio, measured against a target ratio. RefreshPosition runs once in
 * OnEnable. After that it runs only when Update sees that the screen width or height differs from
 * the values saved at the last refresh.
 */
using UnityEngine;

public sealed class AspectDependendSlotPosition : MonoBehaviour
{
    public float CenterPoint => centerPoint;
    public float TargetAspectRatio => targetAspectRatio.x / targetAspectRatio.y;
    public float TargetOffset => targetPosition - CenterPoint;
    private Vector2 LastAspectResolution { get; set; }
    /// <summary>
    /// Each read copies Screen.width and Screen.height into the shared field and returns that
    /// Vector2 by value, so callers always get the current screen size.
    /// </summary>
    private Vector2 CurrentResolution
    {
        get
        {
            currentResolution.x = Screen.width;
            currentResolution.y = Screen.height;
            return currentResolution;
        }
    }

    [SerializeField, Header("Aktualna wersja skryptu")]
    [Header("Steruje lokalna pozycja na X")]
    private float centerPoint;

    private Vector2 currentResolution;
    [SerializeField]
    private Vector2 targetAspectRatio = new Vector2(16f, 9f);
    [SerializeField]
    private float targetPosition = -1.100006f;

    private void OnEnable()
    {
        RefreshPosition();
    }

    private void Update()
    {
        if (ResolutionHasChangedSinceLastRefreshPosition())
            RefreshPosition();
    }

    private void RefreshPosition()
    {
        var screenAspectRatio = CurrentResolution.x / CurrentResolution.y;
        // The authored offset is scaled by the ratio of the screen aspect to the target aspect.
        // With the defaults (16:9 target, centerPoint 0, targetPosition -1.1), a 4:3 screen gives
        // -1.1 × 1.333 / 1.778 = -0.825.
        var targetOffset = TargetOffset * screenAspectRatio / TargetAspectRatio;

        SetPosition(targetOffset);
        // Saving the resolution used here is what stops Update from repeating the refresh every
        // frame.
        LastAspectResolution = CurrentResolution;
    }

    private void SetPosition(float offset)
    {
        var localPosition = transform.localPosition;
        localPosition.x = offset + CenterPoint;
        transform.localPosition = localPosition;
    }

    /// <summary>
    /// Compares width and height one at a time, so a change in either one triggers a refresh even
    /// if the aspect ratio stays the same.
    /// </summary>
    private bool ResolutionHasChangedSinceLastRefreshPosition()
    {
        var result = false;
        result |= !Mathf.Approximately(LastAspectResolution.x, CurrentResolution.x);
        result |= !Mathf.Approximately(LastAspectResolution.y, CurrentResolution.y);
        return result;
    }
}
