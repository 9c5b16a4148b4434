// Stand-in for the MasterAudio plug-in's main component (no sound: each play is logged and remembered).
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	private static MasterAudio instance;
	private static readonly List<string> playedGroups = new List<string>();
	private static float masterVolumeLevel = 1f;
	private static float playlistMasterVolume = 1f;

	/// <summary>Prefab holding a PlaylistController; PlayGameMusic instantiates it when no playlist exists.</summary>
	public GameObject playlistControllerPrefab;
	/// <summary>Seconds each variation lasts (GetVariationLength).</summary>
	public float variationLength = 1f;
	[SerializeField]
	private List<string> groupNames = new List<string>();

	/// <summary>The live MasterAudio (the last one awoken), or null.</summary>
	public static MasterAudio Instance { get { return instance; } }

	/// <summary>Names of the known sound groups; a group played for the first time is added.</summary>
	public List<string> GroupNames { get { return groupNames; } }

	/// <summary>Host/test hook: every group played, oldest first (PlaySound and PlaySound3DFollowTransform).</summary>
	public static List<string> PlayedGroups { get { return playedGroups; } }

	public static float MasterVolumeLevel
	{
		get { return masterVolumeLevel; }
		set { masterVolumeLevel = value; Debug.Log("MasterAudio.MasterVolumeLevel " + value); }
	}

	public static float PlaylistMasterVolume
	{
		get { return playlistMasterVolume; }
		set
		{
			playlistMasterVolume = value;
			Debug.Log("MasterAudio.PlaylistMasterVolume " + value);
			foreach (PlaylistController p in PlaylistController.Instances)
				p.UpdateMasterVolume();
		}
	}

	private void Awake()
	{
		instance = this;
	}

	/// <summary>Host/test hook: forgets what was played and resets the volumes.</summary>
	public static void ClearLog()
	{
		playedGroups.Clear();
		masterVolumeLevel = 1f;
		playlistMasterVolume = 1f;
	}

	public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
	{
		return Play("MasterAudio.PlaySound ", sType, null);
	}

	public static PlaySoundResult PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
	{
		return Play("MasterAudio.PlaySound3DFollowTransform ", sType, sourceTrans);
	}

	/// <summary>Seconds the variation lasts; -1 if the group or variation is unknown, as MasterAudio reports.</summary>
	public static float GetVariationLength(string sType, string variationName)
	{
		if (instance == null || string.IsNullOrEmpty(sType) || !instance.groupNames.Contains(sType))
			return -1f;
		SoundGroupVariation v = instance.FindVariation(sType);
		return v != null && (variationName == null || v.name == variationName) ? v.clipLength : -1f;
	}

	public static void StopAllOfSound(string sType)
	{
		Debug.Log("MasterAudio.StopAllOfSound " + sType);
		SoundGroupVariation v = instance != null ? instance.FindVariation(sType) : null;
		if (v != null)
			v.Stop();
	}

	public static void StopAllSoundsOfTransform(Transform sourceTrans)
	{
		Debug.Log("MasterAudio.StopAllSoundsOfTransform " + (sourceTrans != null ? sourceTrans.name : "null"));
		if (instance == null || sourceTrans == null)
			return;
		foreach (SoundGroupVariation v in instance.GetComponentsInChildren<SoundGroupVariation>(true))
		{
			if (v.FollowTransform == sourceTrans)
				v.Stop();
		}
	}

	private static PlaySoundResult Play(string what, string group, Transform follow)
	{
		if (string.IsNullOrEmpty(group))
			return null;
		Debug.Log(what + group);
		playedGroups.Add(group);
		if (instance == null)
			return null;
		if (!instance.groupNames.Contains(group))
			instance.groupNames.Add(group);
		SoundGroupVariation v = instance.FindVariation(group);
		if (v == null)
		{
			GameObject go = new GameObject(group);
			go.transform.parent = instance.transform;
			v = go.AddComponent<SoundGroupVariation>();
			v.clipLength = instance.variationLength;
		}
		v.Play(follow);
		return new PlaySoundResult { SoundPlayed = true, ActingVariation = v };
	}

	private SoundGroupVariation FindVariation(string group)
	{
		foreach (SoundGroupVariation v in GetComponentsInChildren<SoundGroupVariation>(true))
			if (v.name == group)
				return v;
		return null;
	}
}
