/*
 * Shows and hides a mage's shield object and plays the shield-removal sequence. That sequence is a
 * delayed hide of the shield, a particle, a sound and a camera zoom, each started as its own
 * coroutine at the same moment. shieldHidden tracks whether the shield is shown, so a removal is
 * ignored when nothing is showing, and EstimateAnimationTime tells callers how long to wait. Awake
 * shows the shield when the owning Mage already reports CanBeAttacked.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This class makes mage shield remove visualisations.
/// </summary>
[RequireComponent(typeof(Mage))]
public class MageShieldVisualsController : MonoBehaviour
{
    [SerializeField]
    private GameObject _shieldObject;
    [SerializeField]
    private float _shieldTurnOffDelay;

    [SerializeField]
    private ParticleSystem _removingShieldParticle;
    [SerializeField]
    private float _particlePlayDelay;

    [SerializeField]
    private AudioClip _removingShieldSound;
    [SerializeField]
    private float _soundPlayDelay;

    private Mage _owner;
    private bool shieldHidden = true;

    [SerializeField]
    private float _estimateAnimationTime = 1f;

    #region Properties

    public float EstimateAnimationTime
    {
        // When the shield is hidden the removal plays nothing, so callers get a near-zero wait
        // instead of the configured time.
        get { return shieldHidden ? 0.01f : _estimateAnimationTime; }
    }

    private bool HasShieldObject { get { return null != _shieldObject; } }
    private bool HasParticle { get { return null != _removingShieldParticle; } }

    #endregion


    #region Public methods

    public void ShowShieldRemoving()
    {
        // `Shield` hidden. Probably there was no shield at all.
        if (shieldHidden)
        {
            return;
        }

        if (HasShieldObject)
        {
            // These coroutines run concurrently, and each one counts its own delay from this call.
            this.StartCoroutine(TurnOffShieldObject());
        }

        if (HasParticle)
        {
            this.StartCoroutine(PlayParticle());
        }

        this.StartCoroutine(PlaySound());
        this.StartCoroutine(ZoomOnMage());
    }

    public void HideShieldObject()
    {
        shieldHidden = true;
        if (HasShieldObject)
        {
            // Inactive children are included, so their particle systems are stopped too before the
            // shield is deactivated.
            var childParticles = _shieldObject.gameObject.GetComponentsInChildren<ParticleSystem>(true);
            foreach (var childPartile in childParticles)
                childPartile.Stop();

            _shieldObject.SetActive(false);
        }
    }

    public void ShowShieldObject()
    {
        shieldHidden = false;
        if (HasShieldObject)
        {
            // The object is activated before its particles are played, because particle systems on
            // an inactive object don't play.
            _shieldObject.SetActive(true);
            var childParticles = _shieldObject.gameObject.GetComponentsInChildren<ParticleSystem>(true);
            foreach (var childParticle in childParticles)
                childParticle.Play();
        }
    }

    #endregion


    #region Engine events

    private void Awake()
    {
        _owner = GetComponent<Mage>();
        // This only logs; execution goes on to the next statement.
        if (null == _owner)
        {
            Debug.LogError("Mage component not found!");
        }

        if (_owner.CanBeAttacked())
        {
            ShowShieldObject();
        }
    }

    #endregion


    #region Coroutine routines

    private IEnumerator TurnOffShieldObject()
    {
        yield return new WaitForSeconds(_shieldTurnOffDelay);
        HideShieldObject();
    }

    private IEnumerator PlayParticle()
    {
        yield return new WaitForSeconds(_particlePlayDelay);
        _removingShieldParticle.Play();
    }

    private IEnumerator PlaySound()
    {
        // The clip and the delay come from the global SoundsSettings.
        yield return new WaitForSeconds(SoundsSettings.Instance.RemovingShieldSoundDelay);
        MasterAudio.PlaySound(SoundsSettings.Instance.RemovingShieldSound, 1, null, 0, null, false, false);
    }

    private IEnumerator ZoomOnMage()
    {
        // The zoom runs only above 0.15 s and holds the camera for the estimate minus 0.1 s: 1 s
        // gives 0.9 s before the action camera ends.
        if (_estimateAnimationTime > 0.150f)
        {
            CameraManager.Instance.performActionCamera(_owner.gameObject, true);
            yield return new WaitForSeconds(_estimateAnimationTime - 0.1f);
            CameraManager.Instance.endActionCamera(true);
        }
    }

    #endregion
}
