/*
 * Shows the player's planned route as a trail of pooled markers ending in a cross marker, and
 * removes markers as the player walks. DrawPointsForPath lays out markers evenly along a straight
 * segment or one per path node. It pushes alternate markers sideways, snaps them to the ground by
 * raycast and turns the last one into the cross. It then starts UpdateWalkpoints, which each frame
 * hides the first active marker near the player. Awake must build the pool before Start or any
 * draw call uses it.
 */
using UnityEngine;
using System.Collections;

public class WorldPathDrawer: MonoBehaviour {
	
	/// <summary>
	/// Fixed pool of pointsCount markers created in Awake and parented to this object. Markers are
	/// only toggled and moved.
	/// </summary>
	private GameObject[] pointsPool;
	private GameObject crossPoint;
	private int pointsCount = 15;

	/// <summary>
	/// Spacing in world units between markers on a single-node path.
	/// </summary>
	private float nodeDistance = 1.2f;
	private BoardPath currentPath;
	// Use this for initialization
	void Awake () {
		
		pointsPool = new GameObject[pointsCount];
		GameObject pointPrototype = (GameObject)Resources.Load("Other/WalkPoint");

		for(int i = 0; i < pointsCount; i++)
		{
			pointsPool[i] = (GameObject)Instantiate(pointPrototype);
			pointsPool[i].transform.parent = transform;
		}

		crossPoint = (GameObject)Instantiate((GameObject)Resources.Load("Other/CrossPoint"));
		crossPoint.transform.parent = transform;
	}

	void Start()
	{
		HideAllPoints ();
	}

	public void DrawPointsForPath(BoardPath _path)
	{
		// A null path or disabled player movement clears the trail and stops the updater, and no
		// sound plays.
		if(_path == null || !GameMaster.Instance.Player.IsMovementEnabled())
		{
			HideAllPoints();
			StopAllCoroutines();
			return;
		}

		StopAllCoroutines();
		HideAllPoints ();
		Vector3 prevPosition = GameMaster.Instance.Player.transform.position;
		int iterator = 0;
		if(_path.Length == 1)
		{
			BoardNode node = _path.tryGetNodeAt(0);
			if(node == null)
				return;
			
			// Places a marker every nodeDistance along the straight segment, capped by the pool
			// size. A target 3 units away gives ceil(3/1.2) = 3 markers at 1.2, 2.4 and 3.0; the
			// last is clamped to the target by Mathf.Min.
			int PathPointsCount = Mathf.CeilToInt(Vector3.Magnitude(node.WorldPosition-prevPosition)/nodeDistance);
			Vector3 PathPointsDirection = (node.WorldPosition-prevPosition).normalized;
			for(; iterator < PathPointsCount && iterator < pointsCount; iterator++)
			{
				GameObject currentPoint = pointsPool[iterator];
				Vector3 middleCalcVector = Vector3.zero;
				currentPoint.transform.position = prevPosition+PathPointsDirection*Mathf.Min(nodeDistance*(iterator+1), Vector3.Magnitude(node.WorldPosition-prevPosition));
				currentPoint.SetActive(true);
				// Even and odd markers are pushed 0.2 units to opposite sides of the travel
				// direction, giving a zigzag.
				if(iterator%2 == 0)
				{
					middleCalcVector = Vector3.Cross(PathPointsDirection,Vector3.up);
				}
				else
				{
					middleCalcVector = Vector3.Cross(PathPointsDirection,Vector3.down);
				}
				currentPoint.transform.position += middleCalcVector.normalized*0.2f;
				RaycastHit hitInfo;
				// Casts down from 5 units above, over 10 units, against layer mask 8192. On a hit
				// the marker sits 0.2 above the surface; on a miss it keeps its computed height.
				if(Physics.Raycast(currentPoint.transform.position+Vector3.up*5,Vector3.down, out hitInfo, 10, 8192))
				{
					currentPoint.transform.position = hitInfo.point+Vector3.up*0.2f;
				}
			}
			prevPosition = node.WorldPosition;
		}
		else
		{
			Vector3 middleVector = Vector3.forward;
			for(int i = 0; i < _path.Length; i++)
			{
				BoardNode node = _path.tryGetNodeAt(i);
				if(node == null)
					break;
				// One marker per node, and nodes beyond the pool size get none.
				if(iterator < pointsCount)
				{
					GameObject currentPoint = pointsPool[iterator];
					currentPoint.transform.position = node.WorldPosition;
					currentPoint.SetActive(true);
					// The first marker gets no sideways offset because there is no previous marker
					// to take a direction from.
					if(iterator > 0)
					{
						Vector3 middleCalcVector = Vector3.zero;
						middleVector = currentPoint.transform.position - pointsPool[iterator-1].transform.position;
						if(iterator%2 == 0)
						{
							middleCalcVector = Vector3.Cross(middleVector,Vector3.up);
						}
						else
						{
							middleCalcVector = Vector3.Cross(middleVector,Vector3.down);
						}
						currentPoint.transform.position += middleCalcVector.normalized*0.2f;
					}
					RaycastHit hitInfo;
					if(Physics.Raycast(currentPoint.transform.position+Vector3.up*5,Vector3.down, out hitInfo, 10, 8192))
					{
						currentPoint.transform.position = hitInfo.point+Vector3.up*0.2f;
					}
					iterator++;
				}
				prevPosition = node.WorldPosition;
			}
		}

		if(iterator > 0)
		{
			Vector3 lastPosition = pointsPool[iterator-1].transform.position;
			// The last marker is replaced by the cross. The end point may overlap a collider in
			// mask 17408 whose object has no Checkpoint and whose parent, if any, has no Ann. In
			// that case the previous marker is hidden too when it lies within 0.5 units of the
			// cross or farther from the player than the cross.
			Collider[] enviromentColliders = Physics.OverlapSphere(lastPosition, 0.25f, 17408); 
			bool blockedByEnviroment = enviromentColliders.Length > 0 && enviromentColliders[0].GetComponent<Checkpoint>() == null &&
				(enviromentColliders[0].transform.parent == null || enviromentColliders[0].transform.parent.GetComponent<Ann>() == null);

			pointsPool[iterator-1].SetActive(false);
			crossPoint.transform.position = pointsPool[iterator-1].transform.position;
			crossPoint.SetActive(true);

			if(blockedByEnviroment && iterator-1 > 0)
			{
				if(Vector3.Magnitude(crossPoint.transform.position-pointsPool[iterator-2].transform.position) < 0.5f ||
				  (crossPoint.transform.position - GameMaster.Instance.Player.transform.position).magnitude < (pointsPool[iterator-2].transform.position - GameMaster.Instance.Player.transform.position).magnitude)
				{
					pointsPool[iterator-2].SetActive(false);
				}
			}
		}

		// The cross stays hidden when no marker was placed, so no sound plays then.
		if(crossPoint.activeInHierarchy)
		{
			MasterAudio.PlaySound3DFollowTransform(SoundsSettings.Instance.TapPlayerPath, crossPoint.transform);
		}
		StartCoroutine(UpdateWalkpoints());
	}

	public void Activate()
	{
		StartCoroutine(UpdateWalkpoints());
	}

	public void Deactivate()
	{
		StopAllCoroutines();
		HideAllPoints();
	}
	
	/// <summary>
	/// Waits one frame, then loops until StopAllCoroutines ends it. lastPlayerPosition starts at
	/// zero, so on the first pass the player usually counts as moving.
	/// </summary>
	private IEnumerator UpdateWalkpoints()
	{
		yield return null;
		int iterator = 0;
		Vector3 lastPlayerPosition = Vector3.zero;
		Vector3 actualPlayerPosition = GameMaster.Instance.Player.transform.position;
		while(true)
		{
			actualPlayerPosition = GameMaster.Instance.Player.transform.position;
			iterator = 0;

			while(iterator < pointsPool.Length)
			{
				if(pointsPool[iterator].activeSelf)
				{
					// Hides only the first active marker within 1 unit of the player. If the
					// player has not moved since the last frame, it hides the first active marker
					// anyway, so a resting player sees the trail vanish one marker per frame from
					// its start.
					if(Vector3.Magnitude(pointsPool[iterator].transform.position - actualPlayerPosition) < 1f  || lastPlayerPosition == actualPlayerPosition)
					{
						pointsPool[iterator].SetActive(false);
						break;
					}
				}
				iterator++;
			}

			if(crossPoint.activeSelf)
			{
				if(Vector3.Magnitude(crossPoint.transform.position - actualPlayerPosition) < 1f || lastPlayerPosition == actualPlayerPosition)
				{
					crossPoint.SetActive(false);
				}
			}
			lastPlayerPosition = actualPlayerPosition;
			yield return null;
		}
	}

	private void HideAllPoints()
	{
		foreach(GameObject walkPoint in pointsPool)
		{
			walkPoint.SetActive(false);
			walkPoint.transform.position = Vector3.zero;
		}
		crossPoint.SetActive(false);
	}
}
