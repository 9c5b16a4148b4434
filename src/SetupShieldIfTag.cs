/*
 * Shows a shield object on the side of this object that faces an obstacle with a given tag. Each
 * time the object is enabled, it casts up to four horizontal rays 1.2 units long, at 0, 90, 180
 * and 270 degrees. On the first hit that carries obstacleTag, it activates the shield, moves it
 * 0.5 toward that side and rotates it. After one successful setup, later enables only reactivate
 * the shield without casting again.
 */
using UnityEngine;

public class SetupShieldIfTag : MonoBehaviour
{
    [SerializeField]
    private GameObject objectToShow;
    [SerializeField]
    private string obstacleTag;

    private Vector3 startLocalRotation;

    private bool isSetup = false;
    public bool IsSetup { get { return isSetup; } }

    private void OnEnable()
    {
        Initialize();
    }

    public void Initialize()
    {
        if (isSetup)
        {
            objectToShow.SetActive(true);
            return;
        }

        RaycastHit hit = new RaycastHit();

        float distance = 1.2f;

        for (int i = 0; i < 4; i++)
        {
            float angle = Mathf.PI/2.0f * i;

            Vector3 pointOnCircle = transform.position + new Vector3(Mathf.Cos(angle) * distance, 0.0f, Mathf.Sin(angle) * distance);

            // Only the nearest collider on each ray is checked, so an untagged collider in front
            // hides a tagged one behind it.
            if (Physics.Raycast(transform.position, pointOnCircle - transform.position, out hit, distance))
            {
                if (hit.collider.tag == obstacleTag)
                {
                    objectToShow.SetActive(true);

                    objectToShow.transform.localPosition = new Vector3(Mathf.Cos(angle) * 0.5f, Mathf.Sin(angle) * 0.5f, objectToShow.transform.localPosition.z);

                    // Rotate adds to the current rotation. Trace: i=0 gives -495 degrees, i=1
                    // gives -270, i=2 gives -45, and i=3 gives 270.
                    objectToShow.transform.Rotate(0.0f, (i - 2) * 270 + (Mathf.Cos(angle) * 45), 0.0f);

                    isSetup = true;

                    break;
                }
            }
        }
    }
}
