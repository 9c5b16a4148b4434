/*
 * Shows the main menu's settings: audio sliders, a localized quality label, the language icon and
 * the free-camera checkbox. Each value is read straight from its singleton on refresh. The view
 * also toggles a blocking layer object and starts or stops the menu particles. initializeView
 * caches the model and fills every widget once.
 */
using UnityEngine;
using UnityExtentions;
                       
public class MainMenuView : View {

	#region public methods

	public override void initializeView(){
		// The cast throws if the model is not a MainMenuModel. refreshView then reads every
		// widget's value from the singletons.
		menuModel = (MainMenuModel)model;
		refreshView();
	}
	public override void refreshView() {
		refreshQualityLevel();
		refreshVolumeSliders();
		refreshLanguageIcon();
		refreshCameraCheckbox();
	}

	public void refreshVolumeSliders() {
		musicSlider.sliderValue = GameAudioSettings.Instance.Music.Volume;
		soundSlider.sliderValue = GameAudioSettings.Instance.Sound.Volume;
	}

	public void refreshQualityLevel() {
		// Only Medium, High and Very_High have localization keys; any other level shows the fixed
		// fallback text.
		switch (QualityProfiler.Instance.CurrentQuality) {
			case QualityProfiler.QualityLevel.Medium:
				qualityLevel.text = LanguageManager.Instance.getValue(Medium);
				break;
			case QualityProfiler.QualityLevel.High:
				qualityLevel.text = LanguageManager.Instance.getValue(High);
				break;
			case QualityProfiler.QualityLevel.Very_High:
				qualityLevel.text = LanguageManager.Instance.getValue(VeryHigh);
				break;
			default:
				qualityLevel.text = "Brak tekstu";
				break;
		}
	}


	public void refreshLanguageIcon() {
		languageIcon.spriteName = LanguageManager.Instance.getCurrentIconName();
	}

	public void refreshCameraCheckbox() {
		cameraCheckbox.isChecked = CameraSettings.Instance.ShouldUseFreeCamera();
	}

	public void lockControl() {
		blockingLayer.SetActive(true);
	}

	public void unlockControl() {
		blockingLayer.SetActive(false);
	}

	public void hideParticleCamera(){
		// Null entries are skipped, so unassigned or destroyed particle systems in the array do
		// not throw.
		foreach (ParticleSystem particle in particles){
			if (particle != null)
				particle.Stop();
		}
	}
	
	public void showParticleCamera(){
		foreach (ParticleSystem particle in particles){
			if (particle != null)
				particle.Play();
		}
	}
	#endregion


	#region inspector variables

	[SerializeField]
	private UISlider musicSlider;

	[SerializeField]
	private UISlider soundSlider;

	[SerializeField]
	private UILabel qualityLevel;

	[SerializeField]
	private GameObject blockingLayer;

	[SerializeField]
	private UISprite languageIcon;

	[SerializeField]
	private UICheckbox cameraCheckbox;
	
	[SerializeField]
	private ParticleSystem[] particles;

	#endregion

	#region private fields
	private MainMenuModel menuModel;

	/// <summary>
	/// These are localization keys, not display text; getValue turns them into the shown quality
	/// label.
	/// </summary>
	[SerializeField]
	private string mediumGraphicQualityKey = "Medium";

	[SerializeField]
	private string highraphicQualityKey = "High";

	[SerializeField]
	private string veryHighraphicQualityKey = "VeryHigh";

	#endregion

	#region private properites
	private string Medium { get { return mediumGraphicQualityKey; } }
	private string High { get { return highraphicQualityKey; } }
	private string VeryHigh { get { return veryHighraphicQualityKey; } }
	#endregion
}
