/*
 * Builds an influence map over the board. Each tile of a player unit seeds its AI strength, each
 * enemy tile seeds the negative of it, and the seeds spread outward with falling weight. Spreading
 * runs in a coroutine, one seed per frame. After that the grid is scaled into -1..1, optionally
 * drawn by InfluenceMapPresentation, and OnDataRefreshed fires. Readers of PenaltyMap should wait
 * for that event, since refreshMaps replaces the arrays at its start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfluenceMaps : MonoBehaviour 
{
	public delegate void DataRefresh();
	public event DataRefresh OnDataRefreshed;
	
	private float[,] strengthMap;	
	private float[,] normalizedMapData;
	
	private ushort width;
	private ushort height;
	
	private InfluenceMapPresentation visualData;
	
	private List<MapNode> propagateNodes = new List<MapNode>();
	
	private float decay = 0.1f;
	private float mapMax = 0;
	private float mapMin = 0;
	private bool visualizeData = true;
	
	/// <summary>
	/// Holds zeros from the start of refreshMaps until normalizeMap runs.
	/// </summary>
	public float[,] PenaltyMap
	{	
		get
		{ 
			return normalizedMapData;
		}
	}
	
	public void refreshMaps()
	{
		visualizeData = AISettings.Instance.visualizeMaps;
		decay = AISettings.Instance.decay;
		
		clearMap();
		initializeUnits(BattleMaster.Instance.UnitsController.getPlayerUnits(), 
						BattleMaster.Instance.UnitsController.getEnemyUnits());
		
		StartCoroutine(propagateInfluence());
	}
	
	private void clearMap()
	{
		width = (ushort)BattleSettings.Instance.size.x;
		height = (ushort)BattleSettings.Instance.size.y;
		strengthMap = new float[width, height];
		normalizedMapData = new float[width, height];
		mapMax = 0;
		mapMin = 0;
		for(int i = 0; i < width; i++)
		{
			for(int j = 0; j < height; j++)
			{
				strengthMap[i, j] = 0;
			}
		}
	}
	
	private void initializeUnits(List<BoardEntity> _player, List<BoardEntity> _enemy)
	{
		// Players and enemies are walked in one loop as long as the longer list; the order doesn't
		// change the sums.
		int arrayLength = (_player.Count > _enemy.Count) ? _player.Count : _enemy.Count;
		BoardEntity temp;
		
		propagateNodes.Clear();
		for(int i = 0; i < arrayLength; i++)
		{			
			if(i < _player.Count)
			{
				temp = _player[i];
				setBoardValue(temp.Properties.BoardPosition, temp.Properties.BoardSize, temp.getAiStrength());
			}
			if(i < _enemy.Count)
			{
				temp = _enemy[i];
				setBoardValue(temp.Properties.BoardPosition, temp.Properties.BoardSize, -temp.getAiStrength());
			}
		}
	}
	
	/// <summary>
	/// Adds one seed per tile covered by the unit's size, skipping tiles off the board.
	/// </summary>
	private void setBoardValue(Vector2 _position, Vector2 _size, float _value)
	{	
		for(int j = (int)_position.x; j <= (int)(_position.x + (_size.x -1)); j++)
		{
			for(int k = (int)_position.y; k <= (int)(_position.y + (_size.y -1)); k++)
			{
				if(j < 0 || k < 0 || j >= width || k >= height) { continue; }
				propagateNodes.Add(new MapNode(j, k, _value));				
			}
		}
	}
	
	private IEnumerator propagateInfluence()
	{
		yield return null;
		while(propagateNodes.Count > 0)
		{
			MapNode _node = propagateNodes[0];			
			propagateNodeValues(_node.x, _node.y, _node.baseInfluence);
			propagateNodes.RemoveAt(0);
			if(propagateNodes.Count == 0)
			{
				break;
			}
			yield return null;
		}
		yield return null;		
		normalizeMap();
		yield return null;
		if(visualizeData)
		{
			visualData.setMap(normalizedMapData);
		}
		notifyDataRefresh();
	}
	
	private void normalizeMap()
	{
		// Dividing by the larger of mapMax and -mapMin keeps each sign and brings the largest
		// magnitude to 1 or -1. Example: max 8 and min -4 divide everything by 8, so -4 becomes
		// -0.5.
		float mapLength = Mathf.Max(mapMax, -mapMin);

		normalizedMapData = new float[width, height];
		float temp = 0;
		for(int i = 0; i < width; i++)
		{
			for(int j = 0; j < height; j++)
			{			
				temp = strengthMap[i, j]/mapLength;
				normalizedMapData[i,j] = temp;
			}
		}
	}
	
	private void propagateNodeValues(int _x, int _y, float _value)
	{
		// The value cancels out, so the square radius depends only on decay: decay 0.25 gives 4,
		// covering a 9 by 9 block clipped to the board.
		int pathLength = (int)(_value/(_value*decay));
		pathLength = pathLength < 0 ? -pathLength : pathLength;
		for(int propagateToX = _x - pathLength; propagateToX <= _x + pathLength; propagateToX++)
		{
			for(int propagateToY = _y - pathLength; propagateToY <= _y + pathLength; propagateToY++)
			{
				if(propagateToX < 0 || propagateToY < 0 || propagateToX >= width || propagateToY >= height) { continue; }
				int deltaX = propagateToX - _x;
				int deltaY = propagateToY - _y;
				// A seed adds value/(1+distance): the full value on its own tile, and value/6 at
				// offset (3,4).
				strengthMap[propagateToX, propagateToY] += _value / (1+Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY));
				float value = strengthMap[propagateToX, propagateToY];
				// mapMax and mapMin track the extremes seen after each addition; clearMap resets
				// both to 0.
				if(value > mapMax)
				{
					mapMax = value;
				}
				else if(value < mapMin)
				{
					mapMin = value;
				}
			}
		}
	}

	private void notifyDataRefresh()
	{
		if(OnDataRefreshed != null)
		{
			OnDataRefreshed();
		}
	}
	
	private void Awake()
	{
		visualData = this.gameObject.AddComponent<InfluenceMapPresentation>();
		visualizeData = AISettings.Instance.visualizeMaps;
		decay = AISettings.Instance.decay;
	}
	
	/// <summary>
	/// One seed tile with the influence it spreads; equals compares only the coordinates.
	/// </summary>
	public class MapNode
	{
		public int x;
		public int y;
		public float baseInfluence;
		
		public MapNode(int _x, int _y, float _value)
		{
			x = _x;
			y = _y;
			baseInfluence = _value;
		}
		
		public bool equals(MapNode _node)
		{
			if(x != _node.x || y != _node.y)
			{
				return false;	
			}
			return true;
		}
	}
}
