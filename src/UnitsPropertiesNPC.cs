/*
 * Serializable pair of a unit type and its stack count (1 by default); both can be set at runtime
 * as well as in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class UnitsPropertiesNPC
{
    [SerializeField]
    private BoardEntityType unitType;

    [SerializeField]
    private int stackedUnits = 1;

    public BoardEntityType UnitType
    {
        get
        {
            return unitType;
        }
        set
        {
            unitType = value;
        }
    }

    public int StackedUnits
    {
        get
        {
            return stackedUnits;
        }
        set
        {
            stackedUnits = value;
        }
    }
}
