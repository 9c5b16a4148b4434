// Stand-in for the Standard Assets SSAOEffect image effect (no picture: a plain component switched on and off).
using UnityEngine;

public class SSAOEffect : MonoBehaviour
{
}
