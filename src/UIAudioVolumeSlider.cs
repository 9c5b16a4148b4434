/*
 * Each time it is enabled, sets the slider on the same object to the current sound or music volume
 * from GameAudioSettings, chosen by sliderType. It only reads the volume and does not write it
 * back.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class UIAudioVolumeSlider : MonoBehaviour
{
	public enum Type
	{
		Sound,
		Music
	}

	public Type sliderType;

	void OnEnable()
	{
		UISlider _slider = GetComponent<UISlider>();
		if( _slider != null )
		{
			if( sliderType == UIAudioVolumeSlider.Type.Sound )
				_slider.sliderValue = GameAudioSettings.Instance.Sound.Volume;
			else if( sliderType == UIAudioVolumeSlider.Type.Music )
				_slider.sliderValue = GameAudioSettings.Instance.Music.Volume;
		}
	}
}
