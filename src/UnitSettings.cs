/*
 * Scene singleton holding the list of unit properties and the damage and luck tuning, with lookups
 * by unit name or by board entity type.
 */
using UnityEngine;

public class UnitSettings : MonoBehaviour
{
	private static UnitSettings _instance = null;
	public static UnitSettings Instance { get {return _instance;} }

	[SerializeField]
	public System.Collections.Generic.List<UnitProperties> units = new System.Collections.Generic.List<UnitProperties>();

	[SerializeField]
	private float damageVariation = 10.0f;
    public float DamageVariation { get { return damageVariation; } }

	/// <summary>
	/// The luck bounds are not serialized, so they stay at 0 and 10, and they are exposed as
	/// floats.
	/// </summary>
	private int minLuckToCalculation;
	public float MinLuckToCalculation { get { return minLuckToCalculation; } }

	private int maxLuckToCalculation = 10;
	public float MaxLuckToCalculation { get { return maxLuckToCalculation; } }

	[SerializeField]
	private float luckAttackBonusMultiplier = 0.2f;
	public float LuckAttackBonusMultiplier { get { return luckAttackBonusMultiplier; } }

	void Awake()
	{
		_instance = this;
	}

    public UnitProperties getUnitProperties(string _unitName)
    {
        foreach (UnitProperties prop in units)
        {
            if (prop.Name == _unitName)
            {
                return prop;
            }
        }

        // When nothing matches, a new default UnitProperties is returned rather than null;
        // duplicates resolve to the first entry in list order.
        return new UnitProperties();
    }

    public UnitProperties getUnitProperties(BoardEntityType _unitType)
    {
        foreach (UnitProperties prop in units)
        {
            if (prop.Type == _unitType)
            {
                return prop;
            }
        }

        return new UnitProperties();
    }
}
