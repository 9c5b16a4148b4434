/*
 * Marks its game object in Awake so loading another scene does not destroy it.
 */
using UnityEngine;

public class PreserveObject : MonoBehaviour {


	void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}
}
