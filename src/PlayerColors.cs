/*
 * Serializable inspector colors for player feedback: level up and experience gain default to
 * white, gold gain to yellow.
 */
using UnityEngine;

[System.Serializable]
public class PlayerColors
{
    [SerializeField]
    private Color _levelUpColor = Color.white;

    [SerializeField]
    private Color _expAddColor = Color.white;

    [SerializeField]
    private Color _goldAddColor = Color.yellow;

    public Color LevelUp
    {
        get
        {
            return _levelUpColor;
        }
    }

    public Color ExpAdd
    {
        get
        {
            return _expAddColor;
        }
    }

    public Color GoldAdd
    {
        get
        {
            return _goldAddColor;
        }
    }
}
