/*
 * Holds a list of NPC unit stacks set in the inspector; the getter returns the live list, so
 * callers can change its entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitsAutoAdder : MonoBehaviour
{
    [SerializeField]
    private List<UnitsPropertiesNPC> unitsToAdd = new List<UnitsPropertiesNPC>();

    public List<UnitsPropertiesNPC> UnitsToAdd
    {
        get
        {
            return unitsToAdd;
        }
    }
}
