/*
 * Serializable presentation data for an effect: the visual prefab that effects instantiate, the
 * sound group name passed to MasterAudio, and the NGUI icon sprite name.
 */
using UnityEngine;

[System.Serializable]
public class EffectData : IEffectData 
{
	[SerializeField] protected GameObject visualEffect;
	[SerializeField, SoundGroupAttribute] protected string soundEffect;
	[SerializeField] private string nguiSpriteName;

	public GameObject VisualEffect{ 
		get{ return this.visualEffect;}
	}
	public string SoundEffect{
		get{ return this.soundEffect;}
	}
	public string NguiSpriteName{
		get{ return this.nguiSpriteName;}
	}
}
