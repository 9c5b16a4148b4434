/*
 * Serializable holder for a single particle effect prefab, with no logic.
 */
using UnityEngine;
using System;

[Serializable]
public class ConnectQTESettings {
    public GameObject ParticleEffect;
}
