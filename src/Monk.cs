/*
 * Board entity type with no behaviour beyond BoardEntity's.
 */
using UnityEngine;

public class Monk : BoardEntity
{

	public Monk()
	{
	}
}
