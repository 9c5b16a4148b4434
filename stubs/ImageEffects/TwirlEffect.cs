// Stand-in for the Standard Assets TwirlEffect image effect (no picture: keeps its settings).
using UnityEngine;

public class TwirlEffect : MonoBehaviour
{
	/// <summary>Twirl angle in degrees.</summary>
	public float angle = 50f;
}
