/*
 * Three ordered slots plus NONE, which sits last at value 3.
 */
using UnityEngine;

public enum ElementValue : int {
	FIRST = 0,
	SECOND = 1,
	THIRD = 2,
	NONE = 3
}
