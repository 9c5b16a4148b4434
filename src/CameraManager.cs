/*
 * Switches one main camera between world, fight and dialogue modes by copying settings from
 * template cameras onto it and toggling its FightCamera, WorldCamera and DragRecognizer
 * components. The MainCamera setter must run first, since it caches the world-mode lens values and
 * fetches those components. Leaving world mode saves the camera pose so that activateWorldCamera
 * can restore it. The class also runs a decaying shake in LateUpdate and a field-of-view effect
 * coroutine, and it forwards action-camera requests to FightCamera with start and end events.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
	public delegate void ActionCamera();
	public event ActionCamera OnActionCameraStart;
	public event ActionCamera OnActionCameraEnd;			
			
	[SerializeField]
	private float shakeIntensity = 0.1f;
	/// <summary>
	/// Subtracted from shakeValue per second, so a shake lasts shakeIntensity / shakeDecay: 0.1 /
	/// 0.01 = 10 s. A minor shake lasts 5 s, because it halves only the start value while the
	/// jitter stays shakeIntensity wide.
	/// </summary>
	[SerializeField]
	private float shakeDecay = 0.01f;
			
	private float shakeValue;
	private bool shaking;
			
	private Camera mainCamera;
	private Camera dialogueCamera;			
	private Camera battleCamera;
	private Camera currentCamera;
			
	private FightCamera fightCameraComponent;
	private WorldCamera worldCameraComponent;
	private DragRecognizer dragRecognizer;
	private float mainFarClip;
	private float mainFieldOfView;
	private int cullingMask;
			
	private Vector3 preShakePosition;
	private Quaternion preShakeRotation;
			
			
	private Quaternion worldCameraRotation = Quaternion.identity;
	/// <summary>
	/// (1,1,1) means no world pose has been saved yet; activateWorldCamera skips restoring while it
	/// holds that value.
	/// </summary>
	private Vector3 worldCameraPosition = Vector3.one;
	private bool isWorldCamera = false;
	/// <summary>
	/// Holds a disable requested before any main camera exists; the MainCamera setter applies it
	/// once and clears it.
	/// </summary>
	private bool _disableNextMainCamera = false;
	private static CameraManager _instance;
	public static CameraManager Instance
	{
		get
		{
			return _instance;				
		}
	}
			
	public WorldCamera WorldCamera
	{
		get
		{
			return worldCameraComponent;
		}
	}
			
	public FightCamera FightCamera
	{
		get
		{
			return fightCameraComponent;
		}
	}
			
	public Camera DialogueCamera
	{
		get
		{
			return dialogueCamera; 
		}	
		set
		{
			dialogueCamera = value;
		}
	}
			
	public Camera BattleCamera
	{
		get
		{
			return battleCamera;
		}
		set
		{
			battleCamera = value;
		}
	}
			
	public Camera MainCamera
	{
		get
		{
			return mainCamera;
		}
		set
		{
			mainCamera = value;
			mainCamera.enabled = !_disableNextMainCamera;
			_disableNextMainCamera = false;
					
			currentCamera = mainCamera;
			Camera.SetupCurrent(currentCamera);
			// Culling mask, far clip and field of view are cached now because CopyFrom in the fight
			// and dialogue modes overwrites them; activateWorldCamera restores them.
			cullingMask = currentCamera.cullingMask;
			mainFarClip = currentCamera.farClipPlane;
			mainFieldOfView = currentCamera.fieldOfView;
					
			if (mainCamera != null)
			{
				fightCameraComponent = mainCamera.GetComponent<FightCamera>();
				worldCameraComponent = mainCamera.GetComponent<WorldCamera>();
				dragRecognizer = currentCamera.gameObject.GetComponent<DragRecognizer>();
			}
		}
	}

	public void activateWorldCamera()
	{
		if (mainCamera != null)
		{
			mainCamera.enabled = true;
			fightCameraComponent.enabled = false;
			worldCameraComponent.enabled = true;
			dragRecognizer.enabled = false;
					
			// currentCamera is the main camera, so this copy changes nothing; the cached values
			// put back the settings changed by the battle or dialogue copies.
			currentCamera.CopyFrom(mainCamera);
			currentCamera.farClipPlane = mainFarClip;
			currentCamera.fieldOfView = mainFieldOfView;
			currentCamera.cullingMask = cullingMask;
					
			// The saved pose is restored only on a switch back from fight or dialogue mode, and
			// only once a pose exists.
			if (!isWorldCamera && worldCameraPosition != Vector3.one)
			{
				currentCamera.transform.position = worldCameraPosition;
				currentCamera.transform.rotation = worldCameraRotation;
			}
					
			isWorldCamera = true;
		}
	}
			
	public void activateFightCamera()
	{
		if (mainCamera != null)
		{
			mainCamera.enabled = true;
			
			// Camera.CopyFrom also moves the camera to the template's transform, so the world pose
			// is saved first; coming from dialogue mode, the earlier saved pose is kept.
			if (isWorldCamera)
			{
				worldCameraPosition = mainCamera.transform.position;
				worldCameraRotation = mainCamera.transform.rotation;
			}
					
			isWorldCamera = false;
					
			currentCamera.CopyFrom(battleCamera);
			worldCameraComponent.enabled = false;
			fightCameraComponent.enabled = true;
		}
	}
			
	public void activateDialogueCamera()
	{
		if (mainCamera != null && dialogueCamera != null)
		{
			if (isWorldCamera)
			{
				worldCameraPosition = mainCamera.transform.position;
				worldCameraRotation = mainCamera.transform.rotation;
			}
			isWorldCamera = false;
			worldCameraComponent.enabled = false;
			fightCameraComponent.enabled = false;
			dragRecognizer.enabled = false;
			currentCamera.CopyFrom(dialogueCamera);
		}			
	}
			
	public void disableCameraDrag()
	{			
		dragRecognizer.enabled = false;
	}
			
	public void enableCameraDrag(float delay = 0)
	{			
		// A nonzero delay enables drag when it elapses, even if disableCameraDrag ran in between.
		if (delay == 0)
			dragRecognizer.enabled = true;
		else			
			StartCoroutine(EnableCamDragAfter(delay));
	}
			
	public void outOfWorldEffect(System.Action OnFinished)
	{
		StartCoroutine(outOfWorldEffectCrt(OnFinished));
	}
			
	public void twirlPreBattle(System.Action OnFinished)
	{						
		GameGUIController.Instance.FadeController.FadeOut(OnFinished, ScreenFadeController.FadeDecoType.AnimBattleIn);
	}
			
	public void twirlBattleEnter(System.Action OnFinished)
	{					
		GameGUIController.Instance.FadeController.FadeIn(OnFinished, ScreenFadeController.FadeDecoType.AnimBattleOut);
	}
			
	/// <summary>
	/// Timer grows 1.5 rad per second. The field of view peaks at 100 with overlay intensity 3
	/// after about 1.05 s, and the loop ends once the sine turns negative past π, about 2.1 s in,
	/// leaving the field of view just under 60.
	/// </summary>
	private IEnumerator outOfWorldEffectCrt(System.Action	OnFinished)
	{
		float timer = 0.0f;
		float _sinValue = 0.0f;
		currentCamera.SendMessage("EnableOverlay", true);
		currentCamera.SendMessage("SetIntensity", 0.0f);
				
		while (_sinValue >= 0.0f)
		{
			_sinValue = Mathf.Sin(timer);
			currentCamera.fieldOfView = _sinValue * 40 + 60;
			currentCamera.SendMessage("SetIntensity",  _sinValue * 3);
			timer += Time.deltaTime * 1.5f;
					
			yield return null;
		}					
				
		currentCamera.SendMessage("EnableOverlay", false);
				
		if (OnFinished != null)
			OnFinished();
	}
			
	/// <summary>
	/// Lerp gets the raw timer, which stops just past 0.5, so the angle ends about halfway: 0 to
	/// 360 finishes near 180. Without a TwirlEffect the callback runs at once.
	/// </summary>
	private IEnumerator twirl(int _fromAngle, int _toAngle, System.Action OnFinished)
	{	
		float timer = 0.0f;
		TwirlEffect _camTwirl = currentCamera.GetComponent<TwirlEffect>();
				
		if (_camTwirl != null)
		{
			if (_fromAngle == 0)
			{
				_camTwirl.angle = 0.0f;
				_camTwirl.enabled = true;
			}
					
			while (timer <= 0.5f)
			{
				timer += Time.deltaTime;
				_camTwirl.angle = Mathf.Lerp(_fromAngle, _toAngle, timer);
				yield return null;
			}
					
			// wtyczka bywa buggy, wyłączenie z poziomu skryptu powoduje ucięcie w połowie kątową animacji
			if (_toAngle == 360)
				_camTwirl.enabled = false;
		}
				
		
		if (OnFinished != null)
			OnFinished();
	}
			
	private IEnumerator EnableCamDragAfter(float _delay)
	{
		yield return new WaitForSeconds(_delay);
				
		dragRecognizer.enabled = true;
	}
			
	public void performActionCamera(GameObject _target, bool notifyCameraStart = true)
	{
		if (fightCameraComponent != null)
		{
			dragRecognizer.enabled = false;
			fightCameraComponent.beginActionCamera(_target, BattleActionCameras.Instance.getRandomCameraSetting());
			
			if (notifyCameraStart)
				notifyActionCameraStart();
		}
	}
			
	public void endActionCamera(bool notifyEndCamera = true)
	{
		if (fightCameraComponent != null)
		{	
			// Drag is turned back on whether or not it was on before the shot.
			dragRecognizer.enabled = true;
			fightCameraComponent.endActionCamera();
			
			if (notifyEndCamera)
				notifyActionCameraEnd();
		}
	}
			
	public void performShake()
	{
		shaking = true;
		shakeValue = shakeIntensity;
				
		// LateUpdate jitters around this saved pose. When the shake ends, the last jittered pose
		// stays, and FightCamera skips its follow update while isShaking is true.
		preShakePosition = currentCamera.transform.position;
		preShakeRotation = currentCamera.transform.rotation;
	}
			
	public void performMinorShake()
	{
		shaking = true;
		shakeValue = shakeIntensity * 0.5f;
				
		preShakePosition = currentCamera.transform.position;
		preShakeRotation = currentCamera.transform.rotation;
	}
			
	public bool isShaking()
	{
		return shaking;
	}
			
	public void SetMainCameraEnabled()
	{
		if (MainCamera != null) {
			MainCamera.enabled = true;
		}
		else {
			_disableNextMainCamera = false;
		}
	}
	
	public void SetMainCameraDisabled()
	{
		if (MainCamera != null) {
			MainCamera.enabled = false;
		}
		else {
			_disableNextMainCamera = true;
		}
	}
			
	private void LateUpdate()
	{
		// While the game is paused the else branch runs, so isShaking reports false although
		// shakeValue is kept and the jitter resumes afterwards.
		if (shakeValue > 0.0f && !GameMaster.Instance.IsPaused)
		{
			currentCamera.transform.position = preShakePosition + UnityEngine.Random.insideUnitSphere * shakeIntensity;
			// One random value within ±0.2 × shakeIntensity is added to all four components of the
			// saved rotation.
			float val = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * 0.2f;
			
			Quaternion newRot = preShakeRotation;
			newRot.x += val;
			newRot.y += val;
			newRot.z += val;
			newRot.w += val;
					
			currentCamera.transform.rotation = newRot;
			shakeValue -= shakeDecay * Time.deltaTime;
		}
		else
		{		
			shaking = false;
		}
	}
			
			
	private void Awake()
	{
		_instance = this;
	}
			
	private void notifyActionCameraStart()
	{
		if (OnActionCameraStart != null)
			OnActionCameraStart();
	}
			
	private void notifyActionCameraEnd()
	{
		if (OnActionCameraEnd != null)
			OnActionCameraEnd();
	}
}
