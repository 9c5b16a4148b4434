/*
 * Holds the battle board size, the turn time and the idle delay after an action on a scene
 * singleton, and produces a random camera position for directional attacks. The nested settings
 * class picks each axis independently inside a box set in the inspector.
 */
using UnityEngine;
using System;

public class BattleSettings : MonoBehaviour
{

    public static BattleSettings Instance
    {
        get
        {
            return _instance;
        }
    }

    private static BattleSettings _instance = null;

    public Vector2 size = new Vector2(15.0f, 12.0f);
    public float turnTime = 30.0f;

    [SerializeField]
    private DirectionalAttackCameraSettings directionalAttackCameraPosition;

    public Vector3 CameraPositionForDirectionalAttack
    {
        // Each read returns a new random position, so a caller that needs the same position twice
        // must store it.
        get { return directionalAttackCameraPosition.GeneratePosition(); }
    }

    [SerializeField]
    private float timeToChangeIdleAfterAction;

    public float TimeToChangeIdleAfterAction
    {
        get
        {
            return timeToChangeIdleAfterAction;
        }
    }

    void Awake()
    {
        _instance = this;
    }


    [System.Serializable]
    public class DirectionalAttackCameraSettings
    {
        [SerializeField]
        private Vector3 _minimumValues = new Vector3(-2f, 5f, -1f);

        [SerializeField]
        private Vector3 _maximumValues = new Vector3(-0.5f, 6.5f, -2f);

        public Vector3 GeneratePosition()
        {
            return new Vector3(UnityEngine.Random.Range(Minimum.x, Maximum.x),
                        UnityEngine.Random.Range(Minimum.y, Maximum.y),
                        UnityEngine.Random.Range(Minimum.z, Maximum.z));
        }

        private Vector3 Minimum
        {
            // Taking Min and Max per axis lets the two corners be entered in any order. For
            // example, the default z values -1 and -2 give Minimum.z = -2 and Maximum.z = -1.
            get { return new Vector3(Mathf.Min(_minimumValues.x, _maximumValues.x), Mathf.Min(_minimumValues.y, _maximumValues.y), Mathf.Min(_minimumValues.z, _maximumValues.z)); }
        }

        private Vector3 Maximum
        {
            get { return new Vector3(Mathf.Max(_minimumValues.x, _maximumValues.x), Mathf.Max(_minimumValues.y, _maximumValues.y), Mathf.Max(_minimumValues.z, _maximumValues.z)); }
        }
    }
}
