/*
 * Stores camera configuration: world and fight camera properties, fight camera offset limits, drag
 * speeds, far clip setup, and the player's choice between the free camera and the forced old
 * camera. Setting WorldCamera or FightCamera raises the matching event. Fight properties are kept
 * separately for screens narrower than 3:2. Awake records base world and fight properties, which
 * restoreBaseSettings returns to and which WorldCamera uses when the old camera is forced. Both
 * camera preferences are stored in StoredData as 0 or 1.
 */
using System;
using UnityEngine;

public class CameraSettings : MonoBehaviour {

    private static CameraSettings _instance = null;
    public static CameraSettings Instance
    {
        get
        {
            return _instance;
        }
    }

    public event PropertiesChanged OnWorldCameraPropertiesChanged;
    public event PropertiesChanged OnFightCameraPropertiesChanged;

    [SerializeField]
    private CameraSetup defaultCameraSetup;
    [SerializeField]
    private CameraSetup mobileCameraSetup;


    /// <summary>
    /// Set only in Awake from the serialized values.
    /// </summary>
    CameraProperties baseWorldCamera;
    CameraProperties baseFightCamera;

    [SerializeField]
    CameraProperties worldCamera = new CameraProperties();
    public CameraProperties WorldCamera
    {
        get { return worldCamera; }
        set
        {
            // When the old camera is forced, the passed value is ignored and the base properties
            // from Awake are assigned instead, yet listeners are still notified.
            if (ForceOldCamera())
                worldCamera = baseWorldCamera;
            else
                worldCamera = value;
            
            NotifyWorldCameraPropertyChange();
        }
    }

    [SerializeField]
    CameraProperties fightCamera = new CameraProperties();
    [Tooltip("Ustawienia kamery dla ekranow o proporcjach 4:3 (np iPad)")]
    [SerializeField]
    CameraProperties fightSquareCamera = new CameraProperties();

    public CameraProperties FightCamera
    {
        get 
        {
            // The getter and the setter choose a field by the current aspect ratio. A value set on
            // a 4:3 screen goes to fightSquareCamera and leaves fightCamera untouched.
            if (IsSquareCamera)
                return fightSquareCamera;
            else
                return fightCamera;
        }
        set
        {
            if (IsSquareCamera)
                fightSquareCamera = value;
            else
                fightCamera = value;
            
            NotifyFightCameraPropertyChange();
        }
    }

    [SerializeField]
    private float fightCameraMinHorizontalOffset = 5.0f;
    public float FightCameraMinHorizontalOffset
    {
        get { return fightCameraMinHorizontalOffset; }
    }


    [SerializeField]
    private float fightCameraMaxHorizontalOffset = 10.0f;
    public float FightCameraMaxHorizontalOffset
    {
        get { return fightCameraMaxHorizontalOffset; }
    }


    [SerializeField]
    private float fightCameraMinVerticalOffset = 2.0f;
    public float FightCameraMinVerticalOffset
    {
        get { return fightCameraMinVerticalOffset; }
    }

    [SerializeField]
    private float fightCameraMaxVerticalOffset = 3.0f;

    public float FightCameraMaxVerticalOffset
    {
        get { return fightCameraMaxVerticalOffset; }
    }


    [SerializeField]
    private float fightCameraDragSpeedXMultiplierStandalone = 0.1f;

    [SerializeField]
    private float fightCameraDragSpeedYMultiplierStandalone = 0.1f;

    [SerializeField]
    private float fightCameraDragSpeedXMultiplierMobile = 0.1f;

    [SerializeField]
    private float fightCameraDragSpeedYMultiplierMobile = 0.1f;

    public float FightCameraDragSpeedXMultiplier
    {
        get { return fightCameraDragSpeedXMultiplierMobile; }
    }

    public float FightCameraDragSpeedYMultiplier
    {
        get { return fightCameraDragSpeedYMultiplierMobile; }
    }

    [SerializeField]
    private int boardRowNumberThatAppointYCenter = 5;
    public int BoardRowNumberThatAppointYCenter
    {
        get { return boardRowNumberThatAppointYCenter; }
    }

    [SerializeField]
    bool useFreeCameraByDefault = true;

    public CameraSetup CurrentCameraSetup
    {
        get
        {
            CameraSetup cameraSetupForPlatform;
            if (Application.isMobilePlatform)
                cameraSetupForPlatform = this.defaultCameraSetup;
            else
                cameraSetupForPlatform = this.mobileCameraSetup;

            return cameraSetupForPlatform;
        }
    }

    public bool IsSquareCamera
    {
        // Width is divided by height. 4:3 gives 1.33 and counts as square, 16:9 gives 1.78 and
        // does not, and exactly 3:2 gives 1.5, which is not below the limit. Portrait screens are
        // below 1 and so always count as square.
        get { return ((float)Screen.width / (float)Screen.height) < 1.5f; }
    }

    void Awake()
    {
        _instance = this;

        
        // Built before any setter runs, so the base properties come from the inspector values.
        baseWorldCamera = new CameraProperties(worldCamera);
        baseFightCamera = new CameraProperties(fightCamera);

    }

    [Serializable]
    public class CameraSetup
    {
        [SerializeField]
        private float farClipPlane = 60;

        private float FarClipPlane
        {
            get { return farClipPlane; }
        }

        /// <summary>
        /// Only the far clip plane is applied; the camera's other settings are left alone.
        /// </summary>
        public void ApplyOn(Camera camera)
        {
            camera.farClipPlane = this.FarClipPlane;
        }
    }



    public delegate void PropertiesChanged(CameraProperties _properties);

    /// <summary>
    /// Replaces the fields directly without raising either event, and leaves fightSquareCamera
    /// unchanged.
    /// </summary>
    public void restoreBaseSettings()
    {

        fightCamera = new CameraProperties(baseFightCamera);
        worldCamera = new CameraProperties(baseWorldCamera);
    }

    void NotifyWorldCameraPropertyChange()
    {
        if (OnWorldCameraPropertiesChanged != null)
            OnWorldCameraPropertiesChanged(worldCamera);   
    }

    void NotifyFightCameraPropertyChange()
    {
        // Passes FightCamera, so listeners receive the square or regular set that matches the
        // current screen.
        if (OnFightCameraPropertiesChanged != null)
            OnFightCameraPropertiesChanged(FightCamera);   
    }

    public bool ShouldUseFreeCamera()
    {
        string key = SettingDependentState.Key.USE_FREE_CAMERA.ToString();
        // The inspector default applies only while no value is stored, and any stored value other
        // than 1 means false.
        bool result = useFreeCameraByDefault;
        
        if (StoredData.HasKey(key))
        {
            if (StoredData.LoadIntValue(key) == 1)
                result = true;
            else
                result = false;
        }

        return result;
    }

    public string ForceOldCameraModelDataKey
    {
        get { return "FORCE_OLD_CAMERA_MODEL_KEY"; }
    }

    public bool ForceOldCamera()
    {
        bool result = false;
        
        if (StoredData.HasKey(ForceOldCameraModelDataKey))
        {
            result = StoredData.LoadIntValue(ForceOldCameraModelDataKey) == 1;
        }

        return result;
    }

    public void SaveFreeCameraSetting(bool useFreeCamera)
    {
        string key = SettingDependentState.Key.USE_FREE_CAMERA.ToString();
        // Each save method clears the other preference only when it turns its own on, so the
        // mutual calls stop after one step. For example, SaveFreeCameraSetting(true) stores 1 and
        // calls SaveOldCameraSetting(false), which stores 0 and calls nothing further.
        StoredData.SaveIntValue(key, useFreeCamera == true ? 1 : 0);

        if(useFreeCamera)
            SaveOldCameraSetting(false);
    }

    public void SaveOldCameraSetting(bool useOldCamera)
    {
        int saveValue = useOldCamera == true ? 1 : 0;
        StoredData.SaveIntValue(ForceOldCameraModelDataKey, saveValue);

        if(useOldCamera)
            SaveFreeCameraSetting(false);
    }
}
