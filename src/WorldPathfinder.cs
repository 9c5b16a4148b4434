/*
 * Turns a requested destination into a BoardPath, hands it to the follower and announces it
 * through OnBoardPathChanged. A destination on a matching environment collider is moved one unit
 * toward the player. If a sphere cast toward the destination is clear, the path is one node at the
 * destination. If the cast is blocked more than 2 units from the destination, a coroutine builds a
 * grid and lets BoardPathBuilder search it. Otherwise the follower is stopped. setPathFollower
 * must precede newPath.
 */
using UnityEngine;
using System.Collections;

public class WorldPathfinder : MonoBehaviour {

	private const int BLOCKING_BITMASK = 65536;
	private const int COLLISION_BITMASK = 256;
	private const int TO_AVOID_BITMASK = BLOCKING_BITMASK | COLLISION_BITMASK;

	private GameObject pathfinderObject;
	private float cellSize = 1f;
	private RaycastHit hitInfo;
	public event System.Action<BoardPath> OnBoardPathChanged;
	private WorldPathFollower pathFollower;
	public GameObject PathfinderObject
	{
		get { return pathfinderObject;}
	}

	public void setPathFollower(WorldPathFollower _follower)
	{
		pathFollower = _follower;
	}

	private void initialize()
	{
		cellSize = WorldPathfindingSettings.Instance.cellSize;
		pathfinderObject = gameObject;
		pathfinderObject.AddComponent<BoardPathBuilder>();
	}

	void Start()
	{
		initialize();
	}

	public void newPath(Vector3 _from, Vector3 _to)
	{
		Collider[] enviromentColliders = Physics.OverlapSphere(_to, 0.25f, 17408); 
		if(enviromentColliders.Length > 0 && enviromentColliders[0].GetComponent<Checkpoint>() == null)
		{
			if(enviromentColliders[0].transform.parent == null || enviromentColliders[0].transform.parent.GetComponent<Ann>() == null)
			{
				AttentionTrigger trigger = enviromentColliders[0].GetComponent<AttentionTrigger>();
				if(trigger == null || trigger.FocusPlayerMovement)
				{
					// Moves the target to the collider's position plus one unit toward the player,
					// unless it has an AttentionTrigger whose FocusPlayerMovement is false.
					_to = enviromentColliders[0].transform.position + (GameMaster.Instance.Player.transform.position-enviromentColliders[0].transform.position).normalized;
				}
			}
		}

		// The cast starts 1 unit above _from and aims 0.5 above _to, with radius cellSize, against
		// both avoid masks.
		Vector3 _direction = _to+Vector3.up*0.5f-_from;
		if(Physics.SphereCast(_from+Vector3.up, cellSize, _direction, out hitInfo, _direction.magnitude, TO_AVOID_BITMASK ))
		{
			if((_to+Vector3.up*0.5f-hitInfo.point).magnitude > 2f)
			{
				// Stops any earlier search so only the latest request yields a path.
				StopAllCoroutines();
				StartCoroutine(findPath(_from, _to));
			}
			else
			{
				pathFollower.stop ();
			}
		}
		else
		{
			BoardPath _path = new BoardPath();
			BoardNode _node = new BoardNode(0, 0);
			_node.WorldPosition = _to;
			_path.addAtBegining(_node);
			NotifyPathChange(_path);
			pathFollower.setPath(_path);	
		}
	}

	private void NotifyPathChange(BoardPath _path)
	{
		if(OnBoardPathChanged != null)
		{
			OnBoardPathChanged(_path);
		}
	}

	private IEnumerator findPath(Vector3 _from , Vector3 _to)
	{
		_from.y = 0;
		_to.y = 0;
		float _distance = (_to-_from).magnitude;
		// Cell count along the line, rounded to nearest. Distance 5.6 with cellSize 1 gives 6;
		// under 0.5 units nothing is searched.
		int length = (int)((_distance+0.5f)/cellSize);
		if(length < 1)
			yield break;

		pathfinderObject.transform.position = _from;
		pathfinderObject.transform.LookAt(_to);
		Vector3 _right = pathfinderObject.transform.right;
		Vector3 _forward = pathfinderObject.transform.forward;	
		// The grid is 2*length+1 cells square, facing _to, with _from at column length and row
		// int(length/2 + 0.5). Length 6 gives a 13x13 grid, start (6,3) and goal (6,9), matching
		// the CalculatePath arguments.
		Vector3 _startNode = _from-length*cellSize*_right-((int)(0.5f*(length*cellSize)+0.5f))*_forward;

		int _doubleLength = length * 2;
		Vector3 _rightStep = _right*cellSize;
		Vector3 _forwardStep = _forward*cellSize;

		BoardNode[,] nodesField = new BoardNode[_doubleLength+1,_doubleLength+1];
		Vector3 _xOffset = Vector3.zero;
		Vector3 _zOffset = Vector3.zero;
		for(int _indexZ = 0; _indexZ <= _doubleLength; _indexZ++)
		{
			for(int _indexX = 0; _indexX <= _doubleLength; _indexX++)
			{
				BoardNode _node = new BoardNode(_indexX,_indexZ);
				Vector3 _position = _startNode+_xOffset+_zOffset;
				_node.WorldPosition = _position;
				nodesField[_indexX, _indexZ] = _node;
				_xOffset += _rightStep;
			}
			_xOffset = Vector3.zero;
			_zOffset +=_forwardStep;
		}
		yield return null;
		BoardPathBuilder.InitializeForData(new Vector2(_doubleLength+1,_doubleLength+1));
		BoardPath _path = BoardPathBuilder.CalculatePath(null, new Vector2(length,length*0.5f), new Vector2(length,length+length*0.5f), nodesField, true);
		
		// Discards the path's first node before announcing and following it.
		_path.popFirstNode();
		NotifyPathChange(_path);
		pathFollower.setPath(_path);
	}
}
