/*
 * Holds a list of spell names set in the inspector; the getter returns the live list, so callers
 * can change it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellsAutoAdder : MonoBehaviour {

    [SerializeField]
    private List<string> spellsToAdd = new List<string>();

    public List<string> SpellsToAdd
    {
        get
        {
            return spellsToAdd;
        }
    }
}
