/*
 * Scene singleton, assigned in Awake, exposing the world pathfinding grid's maximum size and cell
 * size.
 */
using UnityEngine;

public class WorldPathfindingSettings : MonoBehaviour
{
	private static WorldPathfindingSettings _instance = null;
	public static WorldPathfindingSettings Instance { get {return _instance;} }

	public Vector2 maxGridSize = new Vector2(20, 20);
	public float cellSize = 1f;

	void Awake() 
	{
		_instance = this;
	}
}
