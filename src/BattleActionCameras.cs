/*
 * Collects each direct child of its GameObject at Awake as an action-camera setting and returns
 * one picked at random, or null when there are none; the latest Awake becomes Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleActionCameras : MonoBehaviour
{
	private static BattleActionCameras _instance;
	private List<GameObject> actionCameras = new List<GameObject>();
		
	public static BattleActionCameras Instance
	{
		get
		{
			return _instance;
		}
	}
		
	public GameObject getRandomCameraSetting()
	{
		if (actionCameras.Count == 0)
			return null;
				
		return actionCameras[UnityEngine.Random.Range(0, actionCameras.Count)];
	}
		
				
	private void Awake()
	{
		_instance = this;
				
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			actionCameras.Add(gameObject.transform.GetChild(i).gameObject);	
		}
	}
}
