/*
 * Component that exposes a serialized light probe anchor transform for a battle terrain.
 */
using UnityEngine;


public class BattleTerrain : MonoBehaviour {
    [SerializeField]
    private Transform     lightProbeAnchor;

    public Transform LightProbeAnchor { get { return lightProbeAnchor; } }
} // end of BattleTerrain class
