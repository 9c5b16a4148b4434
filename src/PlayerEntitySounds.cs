/*
 * Plays throttled step sounds for a PlayerEntity while it moves, plus a public rise sound that
 * follows its transform.
 */
using UnityEngine;

[RequireComponent(typeof(BoardEntity))]
public class PlayerEntitySounds : MonoBehaviour
{
	#region members

	private PlayerEntity _this;

	private	PlaySoundRequestParams _soundParamsBase;

	[SerializeField]
	[SoundGroupAttribute]
	private string moveSound;
	
	[SerializeField]
	private float moveSoundDelay;

    [SerializeField]
    [SoundGroupAttribute]
    private string riseSound;

    [SerializeField]
    private float riseSoundDelay;

    #endregion

    private float timeSinceLastStepSound;
    [SerializeField]
    private float delayBetweenStepSounds = 0.5f;

    public void PlayRiseSound()
    {
        MasterAudio.PlaySound3DFollowTransform(riseSound, this.gameObject.transform, 1, null, riseSoundDelay, null, false, false);
    }

    private void Awake()
    {
		// This looks up PlayerEntity, not the required BoardEntity. If none is found, the
		// component removes itself and no handlers are hooked.
		_this = GetComponent<PlayerEntity>();
		
		if(_this != null)
		{
			_this.WhenBeginMoving 	+= PlayMoveSound;
			_this.WhenEndMoving 	+= EndMoveSound;
		}
		else
		{
			Destroy(this);
		}
		
		_soundParamsBase = new PlaySoundRequestParams();
	}

	private void PlayMoveSound(object sender)
	{
        // A step plays only when delayBetweenStepSounds real seconds have passed since the last
        // one: 0.5 s by default.
        if (Time.realtimeSinceStartup >= timeSinceLastStepSound + delayBetweenStepSounds)
        {
            timeSinceLastStepSound = Time.realtimeSinceStartup;
            MasterAudio.PlaySound3DFollowTransform(moveSound, this.gameObject.transform, 1, null, 0f, null, false, false);
        }
	}
	
	private void EndMoveSound(object sender)
	{
        // A zero stamp lets the first step of the next move play at once.
        timeSinceLastStepSound = 0f;
	} 
}
