/*
 * Plays 3D sounds that follow this object's transform for a board entity. In Awake it hooks
 * handlers to the move events of every Entity component on the object, and to the attack, hit and
 * death events of those that are also BoardEntity. The special-attack and rise sounds are public
 * methods called from elsewhere. Each sound has its own configured delay, and move sounds are
 * throttled by real time.
 */
using UnityEngine;

[RequireComponent(typeof(Entity))]
public class BoardEntitySounds : MonoBehaviour
{
	#region members

    /// <summary>
    /// Every Entity component on this object; _boardEntity runs in parallel and holds null where
    /// the matching Entity is not a BoardEntity.
    /// </summary>
    private Entity[] _this;
	private BoardEntity[] _boardEntity;
	
	private	PlaySoundRequestParams _soundParamsBase;

	[SerializeField]
	[SoundGroupAttribute]
	private string attackSound;
    
	[SerializeField]
	private float attackSoundDelay;
	
	[SerializeField]
	[SoundGroupAttribute]
	private string hitSound;

	[SerializeField]
	private float hitSoundDelay;

	[SerializeField]
	[SoundGroupAttribute]
	private string moveSound;
    
	[SerializeField]
	private float moveSoundDelay;

	[SerializeField]
	private float delayBetweenMoveSounds;
	/// <summary>
	/// Real-time stamp of the last move sound. It starts at 0, so the first move sound plays once
	/// delayBetweenMoveSounds seconds have passed since startup.
	/// </summary>
	private float timeSinceLastMoveSound;

	[SoundGroupAttribute]
	[SerializeField]
	private string deathSound;

	[SerializeField]
	private float deathSoundDelay;

	[SoundGroupAttribute]
	[SerializeField]
	private string specialAttackSound;

	[SerializeField]
	private float specialAttackSoundDelay;

    [SerializeField]
    [SoundGroupAttribute]
    private string riseSound;

    [SerializeField]
    private float riseSoundDelay;

	#endregion

	public void PlaySpecialAttackSound()
	{
		MasterAudio.PlaySound3DFollowTransform(specialAttackSound, this.gameObject.transform, 1, null, specialAttackSoundDelay, null, false, false);   
	}

    public void PlayRiseSound()
    {
        MasterAudio.PlaySound3DFollowTransform(riseSound, this.gameObject.transform, 1, null, riseSoundDelay, null, false, false);
    }

    private void PlayAttackSound(object sender)
	{
		MasterAudio.PlaySound3DFollowTransform(attackSound, this.gameObject.transform, 1, null, attackSoundDelay, null, false, false);
	}
	
	private void PlayHitSound(object sender)
	{
		MasterAudio.PlaySound3DFollowTransform(hitSound, this.gameObject.transform, 1, null, hitSoundDelay, null, false, false);
	}

    private void PlayMoveSound(object sender)
    {
        // Throttle on real time, so Time.timeScale has no effect: with a delay of 0.3 and the last
        // sound at 10.0, a move at 10.2 is ignored and a move at 10.3 plays and resets the stamp.
        if (Time.realtimeSinceStartup >= timeSinceLastMoveSound + delayBetweenMoveSounds)
        {
            timeSinceLastMoveSound = Time.realtimeSinceStartup;

            MasterAudio.PlaySound3DFollowTransform(moveSound, this.gameObject.transform, 1, null, moveSoundDelay, null, false, false);
        }
    }

	private void PlayDeathSound(object sender)
	{
		MasterAudio.PlaySound3DFollowTransform(deathSound, this.gameObject.transform, 1, null, deathSoundDelay, null, false, false);
	}
	
	private void EndMoveSound(object sender)
	{
	} 

	private void Awake()
	{
		_this = GetComponents<Entity>();
		_boardEntity = new BoardEntity[_this.Length];

		if(_this != null)
		{
			for(int i = 0; i < _this.Length; i++)
			{
				// The as-cast yields null for a plain Entity, which then gets move handlers only
				// and none of the attack, hit or death handlers.
				_boardEntity[i] = (_this[i] as BoardEntity);
				_this[i].WhenBeginMoving 	+= PlayMoveSound;
				_this[i].WhenEndMoving 		+= EndMoveSound;
				
				if(_boardEntity[i] != null)
				{
					_boardEntity[i].WhenPerformingAttack 	+= PlayAttackSound;
					_boardEntity[i].WhenBeingHit		 	+= PlayHitSound;
					_boardEntity[i].WhenPerformingDeath		+= PlayDeathSound;
				} 
			}
		}
		else 
		{
			Destroy(this); 
		}
		
		
		_soundParamsBase = new PlaySoundRequestParams();
	}
}
