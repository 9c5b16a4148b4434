/*
 * Applies a custom cursor set in the inspector and holds joystick sensitivity values, shared
 * through a singleton set in Awake.
 */
using System;
using UnityEngine;
using UnityExtentions;

public class InputSettings : MonoBehaviour
{

    private static InputSettings _instance = null;
    public static InputSettings Instance
    {
        get
        {
            return _instance;
        }
    }

    public CursorSettings AndroidCursorSettings;

    public float joyBaseSensitivity = 0.4f;
    public float joySensitivityRate = 0.3f;
    public float joyBaseScreenRatio = 2;
    public Vector2 joyDeadZone = Vector2.zero;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // The cursor is set through the Delay extension with 0.5 rather than directly, both at
        // start and after every focus change.
        this.Delay(() => { AndroidCursorSettings.SetCursor(); }, 0.5f);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // focusStatus is ignored, so the cursor is set again when focus is lost as well as when it
        // is gained.
        this.Delay(() => { AndroidCursorSettings.SetCursor(); }, 0.5f);
    }

    [Serializable]
    public class CursorSettings
    {
        [SerializeField]
        private Texture2D cursorTexture;
        [SerializeField]
        private CursorMode cursorMode;
        [SerializeField]
        private Vector2 hotSpot = Vector2.zero;
        public void SetCursor()
        {
            // The hot spot is the click point's pixel offset from the texture's top-left corner.
            Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
        }
    }
}
