// Stand-in for MasterAudio's SoundGroupVariation (one playable variation of a sound group; plays for clipLength seconds, silently).
using UnityEngine;

public class SoundGroupVariation : MonoBehaviour
{
	/// <summary>Seconds the variation lasts.</summary>
	public float clipLength = 1f;

	/// <summary>The transform a 3D play follows (null for a 2D play).</summary>
	public Transform FollowTransform { get; private set; }

	internal void Play(Transform follow)
	{
		FollowTransform = follow;
	}

	public void Stop()
	{
		FollowTransform = null;
	}
}
