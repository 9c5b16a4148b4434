/*
 * Spawns the camera prefab that matches the current quality level from Resources/Cameras and makes
 * it the main world camera. About a second later it switches on that camera's SSAO effect. When
 * destroyAfter is set, the component's object removes itself afterwards. It waits for the SSAO
 * coroutine if one was started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QualityCameraSettings : MonoBehaviour
{
    [System.Serializable]
    public class QualityToCamera
    {
        public QualityProfiler.QualityLevel quality = QualityProfiler.QualityLevel.Medium;
        public string cameraPrefabName;
    }

    [SerializeField]
    private List<QualityToCamera> qualityLevelCameras = new List<QualityToCamera>();
    [SerializeField]
    private bool destroyAfter = true;
    /// <summary>
    /// Set when the SSAO coroutine starts, so Start does not destroy the object, which would stop
    /// the coroutine before it runs.
    /// </summary>
    private bool ssaoPending = false;


    private void Start()
    {
        loadCameraForQualityLevel ();

        if (destroyAfter && !ssaoPending)
        {
            Destroy(gameObject);
        }
    }

    private void loadCameraForQualityLevel()
    {
        Debug.Log("Loading camera for quality: " + QualityProfiler.Instance.CurrentQuality.ToString());

        foreach (QualityToCamera qtc in qualityLevelCameras)
        {
            // Only the first entry matching the current quality is used.
            if (qtc.quality == QualityProfiler.Instance.CurrentQuality)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("Cameras/" + qtc.cameraPrefabName));
                go.name = qtc.cameraPrefabName;
                CameraManager.Instance.MainCamera = go.camera;
                CameraManager.Instance.activateWorldCamera();

                ssaoPending = true;
                StartCoroutine(enableSSAO());
                
                return;
            }
        }
        
        // Reached only when no entry matches, so no camera is created.
        Debug.LogError("Camera quality settings not set!");
    }

    private IEnumerator enableSSAO()
    {
        yield return new WaitForSeconds(1.0f);
        // Waits one second, then for the end of a frame, before looking up the effect on the new
        // main camera.
        yield return new WaitForEndOfFrame();

        var _ssao = CameraManager.Instance.MainCamera.GetComponent<SSAOEffect>();
        if (_ssao != null)
        {
            _ssao.enabled = true;
        }

        if (destroyAfter)
        {
            Destroy(gameObject);
        }
    }
}
