/*
 * Holds a sound clip and a list of string filters, preset to one entry, both set in the inspector
 * and exposed through getters.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddSoundToButtons : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.AudioClip sound;

	public UnityEngine.AudioClip Sound
	{
		get
		{
			return sound;
		}
	}

	[SerializeField]
	private List<string> filters = new List<string>( new string[]{ "InputReciver" } );

	public List<string> Filters
	{
		get
		{
			return filters;
		}
	}
}
