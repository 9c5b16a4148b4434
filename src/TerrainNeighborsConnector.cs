/*
 * Links a terrain to its four neighbors in Awake so Unity can match level-of-detail along the
 * shared edges. It reads its own heightmap size and logs an error for each assigned neighbor whose
 * size differs. It then passes the neighbors to Terrain.SetNeighbors. setNeighbors only replaces
 * the stored references and does not call SetNeighbors itself.
 */
using UnityEngine;

[RequireComponent(typeof(Terrain))]
public class TerrainNeighborsConnector : MonoBehaviour {
	
	#region Fields
	
	[SerializeField] Terrain top;
	[SerializeField] Terrain bottom;
	[SerializeField] Terrain left;
	[SerializeField] Terrain right;
	private Terrain owner;
	int width;
	int height;
	[SerializeField] bool autoUpdateEdgeConnections = true;
	
	#endregion
	

	
	public void turnAutoupdateOff()
	{
		autoUpdateEdgeConnections = false;
	}
	
	public void turnAutoupdateOn()
	{
		autoUpdateEdgeConnections = true;
	}
	
	/// <summary>
	/// The parameter order here is top, left, bottom, right, which differs from the order that
	/// SetNeighbors takes.
	/// </summary>
	public void setNeighbors( Terrain _top,  Terrain _left,  Terrain _bottom, Terrain _right )
	{
		top = _top;
		left = _left;
		right = _right;
		bottom = _bottom;
	}

	#region Basic methods
	private void Awake()
	{
		setupOwner();
		connectNeighbors();
	}
	#endregion
	
	#region Core methods
	
	private void setupOwner()
	{
		owner = GetComponent<Terrain>();
		
		// Without terrain data, width and height stay 0, so any neighbor that has data gets the
		// size error.
		if (owner == null || owner.terrainData == null)
		{
			return;
		}
		
		width = owner.terrainData.heightmapWidth;
		height = owner.terrainData.heightmapHeight;
	}
	private void connectNeighbors()
	{
		checkNeighborSizes();
		
		// Terrain.SetNeighbors takes its arguments as left, top, right, bottom.
		owner.SetNeighbors(left, top, right, bottom);
	}
	
	private void checkNeighborSizes()
	{
		compareHeightmapSize( left );
		compareHeightmapSize( top );
		compareHeightmapSize( right );
		compareHeightmapSize( bottom );
	}
	
	private void compareHeightmapSize(Terrain neighbor)
	{
		if (neighbor != null && neighbor.terrainData != null)
		{
			// The check compares both the width and the height of the heightmaps.
			if (neighbor.terrainData.heightmapWidth != width || neighbor.terrainData.heightmapHeight != height)
			{
				Debug.LogError("Base terrain and neighbor have different heightmap size! Appeared on: " + gameObject.name + " and its neighbor: " + neighbor.name);
				neighbor = null;
			}
		}
	}
	
	#endregion
}
