/*
 * Keeps a TextMesh turned toward the main camera every frame and exposes its text and colour.
 */
using UnityEngine;

public class TextMeshBillboard : MonoBehaviour
{
    [SerializeField]
    private TextMesh textMesh;

    public string Text
    {
        get { return textMesh.text; }
        set { textMesh.text = value; }
    }

    public Color TextColor
    {
        get { return textMesh.color; }
        set { textMesh.color = value; }
    }

    private Transform camTransform;

    private void Awake()
    {
        camTransform = CameraManager.Instance.MainCamera.transform;
    }

    private void Update()
    {
        Vector3 dir = (camTransform.position - transform.position);
        // Aims forward away from the camera, the facing a TextMesh needs to read unmirrored; a
        // camera at (0,0,-10) gives the target (0,0,10).
        transform.LookAt(transform.position - dir);
    }
}
