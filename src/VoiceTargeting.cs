/*
 * Keeps this object at the player's position plus an offset, facing the target. While enabled, it
 * plays a sound that follows the target after firstSoundDelay. Each cycle plays the sound and
 * shows the wave effects only in WORLD_MAP with the target active, then waits a random time
 * between the two delays. Disabling stops the loop and the target's sounds.
 */
using UnityEngine;
using System.Collections;

public class VoiceTargeting : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    [SerializeField]
    private GameObject[] wavesEffect;

    Transform owner;
    [SerializeField]
    Vector3 offset;

    [SerializeField]
    float firstSoundDelay = 5f;

    [SerializeField]
    float minTimeDelay = 5f;

    [SerializeField]
    float maxTimeDelay = 10f;

    void OnEnable()
    {
        StartCoroutine(PerformVoice());
    }

    void OnDisable()
    {
        StopAllCoroutines();
        MasterAudio.StopAllSoundsOfTransform(target);
    }

    void Update()
    {
        if(owner != null)
        {
            transform.position = owner.position + offset;
            transform.LookAt(target);
        }
        else
        {
            // The player is looked up lazily, so on a frame without an owner this object is not
            // moved.
            owner = GameMaster.Instance.Player.transform;
        }
    }

    IEnumerator PerformVoice()
    {
        yield return new WaitForSeconds(firstSoundDelay);

        while(true)
        {
            if(GameMaster.Instance.CurrentGameState == GameMaster.GameState.WORLD_MAP && target.gameObject.activeSelf)
            {
                MasterAudio.PlaySound3DFollowTransform(SoundsSettings.Instance.IzabelaGhostVoice, target);
                // Each effect is shown for 0.2 seconds and turned off when the next one appears.
                // The last effect is turned off after the loop, so three effects take 0.6 seconds.
                for(int i = 0; i < wavesEffect.Length; i++)
                {
                    if(i > 0)
                    {
                        wavesEffect[i - 1].SetActive(false);
                    }
                    wavesEffect[i].SetActive(true);

                    yield return new WaitForSeconds(0.2f);
                }

                if(wavesEffect.Length > 0)
                {
                    wavesEffect[wavesEffect.Length - 1].SetActive(false);
                }
            }

            yield return new WaitForSeconds(Random.Range(minTimeDelay, maxTimeDelay));
        }
    }
}
