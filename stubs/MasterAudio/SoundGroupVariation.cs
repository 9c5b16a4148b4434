// Stand-in for MasterAudio's SoundGroupVariation (one playable variation of a sound group; plays for clipLength seconds, silently).
using UnityEngine;

public class SoundGroupVariation : MonoBehaviour
{
	/// <summary>Seconds the variation lasts.</summary>
	public float clipLength = 1f;

	private float playingUntil = -1f;

	public bool IsPlaying { get { return playingUntil >= 0f && Time.time < playingUntil; } }

	/// <summary>The transform a 3D play follows (null for a 2D play).</summary>
	public Transform FollowTransform { get; private set; }

	internal void Play(Transform follow)
	{
		FollowTransform = follow;
		playingUntil = Time.time + clipLength;
	}

	public void Stop()
	{
		playingUntil = -1f;
		FollowTransform = null;
	}
}
