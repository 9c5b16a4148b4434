/*
 * Turns drags that start near the top of the screen into changes of the fight camera's distance
 * and angle, written straight into the shared CameraSettings. Each drag records the camera values
 * at its start, and every later move adds the scaled offset from the start point to them. A
 * lastFingerId of -1 means no drag is active.
 */
using UnityEngine;

/// <summary>
/// Input calculating should be better, but for now Thumbstick and touch controls just turn the camera.
/// </summary>
public class BoardCameraController : MonoBehaviour
{
    private float baseDistance;
    private float baseAngle;

    /// <summary>
    /// Camera constraints. Angle, distance clamping.
    /// </summary>
    [SerializeField]
    private float clampDistanceMax = 10;

    [SerializeField]
    private float clampDistanceMin = 2;

    [SerializeField]
    private float clampAngleMin = -90;

    [SerializeField]
    private float clampAngleMax = 90;

    /// <summary>
    /// Camera sensitivity.
    /// </summary>
    [SerializeField]
    private float cameraSensitivity = 0.5f;

    // Input
    private int lastFingerId = -1;
    private Vector2 lastTouchPosition = Vector2.zero;

    private void MouseDown()
    {
        // A mouse press starts a drag only in the top-right corner: both x and y must be in the
        // last 20% of the screen, with y counted up from the bottom. On a 1000 px wide screen, for
        // example, x must be at least 800.
        if (Input.mousePosition.x < Screen.width - (int)(Screen.width * 0.2f)
             || Input.mousePosition.y < Screen.height - (int)(Screen.height * 0.2f))
        {
            return;
        }
        setBaseCameraValues();
        // The value 1 only marks the mouse drag as active; it is not a real touch id.
        lastFingerId = 1;
        lastTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    }

    private void MouseMove()
    {
        if (lastFingerId != -1)
        {
            // The delta is measured from the press point, because lastTouchPosition is not updated
            // while the mouse moves.
            processInputDirection(new Vector2(Input.mousePosition.x, Input.mousePosition.y) - lastTouchPosition);
        }
    }

    private void MouseUp()
    {
        lastFingerId = -1;
        lastTouchPosition = Vector2.zero;
    }

    private void Update()
    {
        if (lastFingerId == -1)
        {
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    // A touch starts a drag only if it is more than 100 px from the left edge and
                    // within 100 px of the top.
                    if (t.position.x > 100)
                    {
                        if (t.position.y > Screen.height - 100)
                        {
                            lastFingerId = t.fingerId;
                            lastTouchPosition = t.position;
                            setBaseCameraValues();
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            foreach (Touch t in Input.touches)
            {
                if (t.fingerId == lastFingerId)
                {
                    // When the tracked finger ends or is cancelled, the slot is freed so a new
                    // touch can start a drag.
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                    {
                        lastFingerId = -1;
                    }
                    else
                    {
                        processInputDirection(t.position - lastTouchPosition);
                    }
                    break;
                }
            }
        }
    }

    private void setBaseCameraValues()
    {
        baseDistance = CameraSettings.Instance.FightCamera.Distance;
        baseAngle = CameraSettings.Instance.FightCamera.FixedAngle;
    }

    private void processInputDirection(Vector2 distanceFromBegin)
    {
        distanceFromBegin *= cameraSensitivity;

        // Vertical drag changes distance and horizontal drag changes angle. For example, with a
        // base distance of 5, a 40 px upward drag at sensitivity 0.5 gives 25, which is clamped to
        // 10.
        CameraSettings.Instance.FightCamera.Distance = Mathf.Clamp(baseDistance + distanceFromBegin.y, clampDistanceMin, clampDistanceMax);
        CameraSettings.Instance.FightCamera.FixedAngle = Mathf.Clamp(baseAngle + distanceFromBegin.x, clampAngleMin, clampAngleMax);
    }

    private void Start()
    {
        setBaseCameraValues();
    }
}
