/*
 * Serializable pair of inspector colors, read-only at runtime, for a board entity being hit (red
 * by default) and being healed (green by default).
 */
using UnityEngine;

[System.Serializable]
public class BoardEntityColorSettings
{
    [SerializeField]
    private Color _beingHitColor = Color.red;

    [SerializeField]
    private Color _beingHealColor = Color.green;

    public Color BeingHitColor
    {
        get
        {
            return _beingHitColor;
        }
    }

    public Color BeingHealColor
    {
        get
        {
            return _beingHealColor;
        }
    }
}
