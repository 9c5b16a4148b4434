/*
 * Switches on each object in the inspector array once, when this component starts; an empty array
 * does nothing.
 */
using UnityEngine;

public class ActivateOnStart : MonoBehaviour
{
	[SerializeField]
	private GameObject[] objectsToActivate = new GameObject[0];

	void Start()
	{
		for( int _i = 0; _i < objectsToActivate.Length; _i++ )
			objectsToActivate[ _i ].SetActive( true );
	}
}
