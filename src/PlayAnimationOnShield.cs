using UnityEngine;

/// <summary>
/// On a board cell's shield visual: plays its Animation when a unit takes the cell.
/// </summary>
public class PlayAnimationOnShield : MonoBehaviour
{
	public void PlayAnimation()
	{
		animation.Play();
	}
}
