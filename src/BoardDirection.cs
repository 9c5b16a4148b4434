/*
 * The four axis-aligned directions a single step on the board grid can take.
 */
using UnityEngine;

public enum BoardDirection : int
{
	RIGHT,
	LEFT,
	UP,
	DOWN
}
