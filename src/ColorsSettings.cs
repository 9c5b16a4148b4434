/*
 * Gives access to player colors and board unit colors set in the inspector, through read-only
 * properties of a singleton that is null until Awake runs.
 */
using UnityEngine;

public class ColorsSettings : MonoBehaviour
{
    private static ColorsSettings _Instance;

    public static ColorsSettings Instance
    {
        get
        {
            return _Instance;
        }
    }

    [SerializeField]
    private PlayerColors _playerColors;

    public PlayerColors Players
    {
        get
        {
            return _playerColors;
        }
    }

    [SerializeField]
    private BoardEntityColorSettings _boardEntityColors;
    public BoardEntityColorSettings BoardUnits
    {
        get
        {
            return _boardEntityColors;
        }
    }

    void Awake()
    {
        _Instance = this;
    }
}
