/*
 * Holds a gold amount set in the inspector, limited there to 0–500, and exposes it read-only.
 */
using UnityEngine;

public class GoldAutoAdder : MonoBehaviour {

    [SerializeField]
    [Range(0, 500)]
    private int goldToSet;

    public int GoldToSet
    {
        get
        {
            return goldToSet;
        }
    }
}
