/*
 * A card type with an inspector-set arrange distance, default 4, exposed read-only.
 */
using UnityEngine;

public class ArrangeUnits : Card
{
	[SerializeField]
	private int arrangeDistance = 4;

	public int ArrangeDistance {
		get {
			return arrangeDistance;
		}
	}
}
