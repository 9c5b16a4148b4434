/*
 * Drives an entity's Animator through an integer Action parameter, a Velocity float, a Reset bool
 * and an IdleType float that blends idle variants. One-shot animations set Action, then coroutines
 * wait for the Base Layer.Idle state to clear Action and Reset and to raise OnReturnToIdle. From
 * Start, a chain of coroutines that restart one another alternates base idle waits with random
 * custom idle blends. Animator writes are gated by IsActive, and velocity changes also tell the
 * sibling Entity whether it is moving.
 */
using UnityEngine;
using System;
using System.Collections;

public class EntityAnimationController : MonoBehaviour
{
	[SerializeField]
	private Animator animator;
	[SerializeField]
	protected AnimationSetup animSetup;
	/// <summary>
	/// The two state hashes below carry the layer path so they match the current state's hash read
	/// in IsAttacking and IsInIdle.
	/// </summary>
	protected int ANIM_ACTION_ID = Animator.StringToHash("Action");
	protected int ANIM_VELOCITY_ID = Animator.StringToHash("Velocity");
	protected int ANIM_RESET_ID = Animator.StringToHash("Reset");
	protected int ANIM_IDLE_TIME_ID = Animator.StringToHash("Idle Time");
	protected int ANIM_IDLE_ID = Animator.StringToHash("Base Layer.Idle");
	protected int ANIM_ATTACK_ID = Animator.StringToHash("Base Layer.Attack");
	/// <summary>
	/// Set when an action is requested while in Idle, so isInIdle does not report idle until the
	/// animator has left Idle and come back.
	/// </summary>
	private bool actionShouldStart = false;
	private bool isEnabled = false;
	private bool playLongBaseIdle = default(bool);
	/// <summary>
	/// Null until HasCustomIdles first probes the animator; the answer is cached afterwards.
	/// </summary>
	private bool? hasCustomIdles = new Nullable<bool>();
	private bool isFirstPlay = true;
	private Entity entity;
	public System.Action OnReturnToIdle;

	public AnimationSetup AnimationTimes {
		get { return animSetup; }
	}

	public bool HasCustomIdles {
		get {
			// Probes whether IdleType exists by writing a value and reading it back. 10.5 is
			// written unless the parameter already holds 10.5, in which case 36.6 is used, so an
			// old value can't fake a match. With IdleType at 0.5, 10.5 reads back, the result is
			// true and 0.5 is restored.
			if (hasCustomIdles == null) {
				float oldIdleType = animator.GetFloat("IdleType");
				float privateIdleType = 10.5f;
				if (Mathf.Abs(privateIdleType - oldIdleType) <= float.Epsilon) {
					privateIdleType = 36.6f;
				}
				
				animator.SetFloat("IdleType", privateIdleType);
				if (Mathf.Abs(privateIdleType - animator.GetFloat("IdleType")) <= float.Epsilon) {
					hasCustomIdles = true;
					animator.SetFloat("IdleType", oldIdleType);
				} else {
					hasCustomIdles = false;
				}
			}
			
			return (bool)hasCustomIdles;
		}
	}

	protected void Awake() {
		GameObject gameObject = this.gameObject;
		this.entity = gameObject.GetComponent<Entity>();
	}

	public bool IsAttacking() {
		return animator.GetCurrentAnimatorStateInfo(0).nameHash == ANIM_ATTACK_ID;
	}

	public bool isInIdle() {
		if (!actionShouldStart && IsInIdle()) {
			return true;
		}

		// Once the animator has left Idle after a request, the pending flag is cleared so the next
		// Idle counts as a return.
		if (actionShouldStart && IsInIdle() == false) {
			actionShouldStart = false;
			return false;
		}

		return false;
	}

	private bool IsInIdle() {
		bool compareActionIdIdle = animator.GetCurrentAnimatorStateInfo(0).nameHash == ANIM_IDLE_ID;

		return compareActionIdIdle;
	}

	public void ForceTransition(string stateName) {
		if (animator != null && IsActive()) {
			ForceTransition(stateName, 0);
		}
	}

	public void ForceTransition(string stateName, float blendTime) {
		if (animator != null && IsActive()) {
			animator.CrossFade(stateName, blendTime);

			// Entering the Rise state by name also plays the rise sound; the hash overload does
			// not.
			if (stateName == "Rise") {
				PlayRisingSound();
			}
		}
	}

	public void ForceTransition(int stateHash, float crossTime = 0.0f) {
		if (animator != null && IsActive()) {
			animator.CrossFade(stateHash, crossTime);
		}
	}

	public void setMovementVelocity(float _velocity) {
		if (!Mathf.Approximately(_velocity, 0f)) {
			this.entity.NotifyThatIsBeingMoving();
		} else {
			this.entity.NotifyThatIsEndMoving();
		}

		if (animator != null && IsActive()) {
			animator.SetFloat(ANIM_VELOCITY_ID, _velocity);
		}

		// Only started while active in the hierarchy, since coroutines cannot start on an inactive
		// object; each call starts its own polling loop.
		if (gameObject.activeInHierarchy) {
			StartCoroutine(SustainWalkSound());
		}
	}

	public void playAnimation(EntityAnimation _animationId) {
		if (animator != null && IsActive()) {
			checkForActionStart(_animationId);

			animator.SetInteger(ANIM_ACTION_ID, (int)_animationId);
		}
	}

	public void playAnimationOnce(EntityAnimation _animationId, float _delay = 0.0f, bool force = false)
	{
		if (animator != null && IsActive())
		{
			checkForActionStart(_animationId);

			// Attack and hit lengthen the next base idle wait.
			if(_animationId == EntityAnimation.ATTACK || _animationId == EntityAnimation.HIT) {
				playLongBaseIdle = true;
			}

			// Without a delay, Action is set now; with one, playAnimationDelayedOnce sets it
			// later. Both paths then run returnToIdle, and WaitForIdleReturn fires OnReturnToIdle
			// in either case.
			if (_delay == 0.0f) {
				animator.SetInteger(ANIM_ACTION_ID, (int)_animationId);
				
				StartCoroutine(returnToIdle());
			} else {
				StartCoroutine(playAnimationDelayedOnce(_animationId, _delay));
			}

			StartCoroutine(WaitForIdleReturn());

			if (_animationId == EntityAnimation.RISE) {
				PlayRisingSound();
			}
		}
	}

	public void resetAnimationToDefault() {
		if (animator != null && IsActive()) {
			checkForActionStart(EntityAnimation.IDLE);

			// Reset stays true until a later returnToIdle clears it.
			animator.SetBool(ANIM_RESET_ID, true);

			animator.SetInteger(ANIM_ACTION_ID, 0);
		}
	}

	private void Start() {
		if(animator != null) {
			StartCoroutine(SetBaseIdle());
		}
	}


	private void OnEnable() {
		if (gameObject.activeInHierarchy) {

			StartCoroutine(SustainWalkSound());
		}
	}

	/// <summary>
	/// Polls Velocity every frame, repeating the moving notification until it is about zero, then
	/// sends one end notification.
	/// </summary>
	private IEnumerator SustainWalkSound() {
		if (animator != null && IsActive() && entity != null) {

			float velocity = animator.GetFloat(ANIM_VELOCITY_ID);
			while (false == Mathf.Approximately(velocity, 0f))
			{
				this.entity.NotifyThatIsBeingMoving();

				velocity = animator.GetFloat(ANIM_VELOCITY_ID);
				yield return null;
			}

			this.entity.NotifyThatIsEndMoving();
		}
	}

	/// <summary>
	/// IdleType 0.5 is the base idle, and custom idles blend it toward 0 or 1. The wait is random
	/// between the setup's min and max. It is skipped with a 50% chance on the very first run and
	/// lengthened by TimeToChangeIdleAfterAction after an attack or hit.
	/// </summary>
	private IEnumerator SetBaseIdle() {
		animator.SetFloat("IdleType", 0.5f);

		float timeToCustomIdle = UnityEngine.Random.Range(animSetup.BaseIdleMinTime, animSetup.BaseIdleMaxTime);
		if (isFirstPlay) {
			isFirstPlay = false;
			if (UnityEngine.Random.Range(0f, 1f) > 0.5f) {
				timeToCustomIdle = 0f;
			}
		}

		if (playLongBaseIdle) {
			timeToCustomIdle = timeToCustomIdle + BattleSettings.Instance.TimeToChangeIdleAfterAction;
			playLongBaseIdle = false;
		}

		yield return new WaitForSeconds(timeToCustomIdle);

		if (HasCustomIdles == true) {
			if (UnityEngine.Random.Range(0f, 1f) > 0.5f) {
				StartCoroutine(Play0IdleIdle());
			} else {
				StartCoroutine(Play1IdleIdle());
			}
		} else {
			StartCoroutine(SetBaseIdle());
		}
	}

	IEnumerator Play0IdleIdle()
	{
		float idleType = 0.5f;

		bool isCurrentStateDialog = GameMaster.Instance.CurrentGameState == GameMaster.GameState.DIALOGUE;
		bool isCinematicMode = GameMaster.Instance.CinematicConroller.IsInCinematicMode;
		float animatorIdleValue = animator.GetFloat("IdleType");
		// Outside dialogue and cinematics the blend always plays; inside them, it plays only when
		// IdleType is already away from 0.5.
		bool casePasses = !isCurrentStateDialog && !isCinematicMode || (isCurrentStateDialog || isCinematicMode) && animatorIdleValue != 0.5f;

		if (casePasses)
		{
			// Ramps IdleType from 0.5 to 0 at one unit per second, about 0.5 s, holds for
			// IdleTreshold0Time, then ramps back. The last written value can fall just short of
			// 0.5, which SetBaseIdle overwrites with 0.5.
			while (idleType > 0)
			{
				animator.SetFloat("IdleType", idleType);

				yield return new WaitForEndOfFrame();

				idleType -= Time.deltaTime;
			}

			idleType = 0.0f;
			animator.SetFloat("IdleType", idleType);

			yield return new WaitForSeconds(animSetup.IdleTreshold0Time);

			while (idleType < 0.5f)
			{
				animator.SetFloat("IdleType", idleType);

				yield return new WaitForEndOfFrame();

				idleType += Time.deltaTime;
			}
		}

		StartCoroutine(SetBaseIdle());
	}

	IEnumerator Play1IdleIdle()
	{
		float idleType = 0.5f;

		bool isCurrentStateDialog = GameMaster.Instance.CurrentGameState == GameMaster.GameState.DIALOGUE;
		bool isCinematicMode = GameMaster.Instance.CinematicConroller.IsInCinematicMode;
		float animatorIdleValue = animator.GetFloat("IdleType");
		bool casePasses = !isCurrentStateDialog && !isCinematicMode || (isCurrentStateDialog || isCinematicMode) && !Mathf.Approximately(animatorIdleValue, 0.5f);

		if (casePasses)
		{
			// Mirrors Play0IdleIdle toward 1, with the same IdleTreshold0Time hold.
			while (idleType < 1)
			{
				animator.SetFloat("IdleType", idleType);

				yield return new WaitForEndOfFrame();

				idleType += Time.deltaTime;
			}

			idleType = 1.0f;
			animator.SetFloat("IdleType", idleType);

			yield return new WaitForSeconds(animSetup.IdleTreshold0Time);

			while (idleType > 0.5f)
			{
				animator.SetFloat("IdleType", idleType);

				yield return new WaitForEndOfFrame();

				idleType -= Time.deltaTime;
			}
		}
		StartCoroutine(SetBaseIdle());
	}

	IEnumerator WaitForIdleReturn() {
		// The one-second wait gives the action time to leave Idle before polling starts.
		yield return new WaitForSeconds(1f);

		while (!isInIdle()) {
			yield return null;
		}

		NotifyReturnToIdle();
	}

	IEnumerator returnToIdle() {
		yield return new WaitForSeconds(0.2f);

		if (animator != null && IsActive()) {
			// Waits for Idle without rechecking IsActive, then clears Action, Reset and the
			// pending flag.
			while (animator.GetCurrentAnimatorStateInfo(0).nameHash != ANIM_IDLE_ID)
			{
				yield return null;
			}

			checkForActionStart(EntityAnimation.IDLE);

			animator.SetInteger(ANIM_ACTION_ID, 0);
			animator.SetBool(ANIM_RESET_ID, false);

			actionShouldStart = false;
		}
	}

	IEnumerator playAnimationDelayedOnce(EntityAnimation _animationId, float _delay) {
		yield return new WaitForSeconds(_delay);

		if (animator != null && IsActive()) {
			animator.SetInteger(ANIM_ACTION_ID, (int)_animationId);
		}

		StartCoroutine(returnToIdle());
	}

	private void checkForActionStart(EntityAnimation _animationId) {
		// Marks an action as pending only when in Idle and the requested id differs from the
		// current Action; repeating the current id leaves the flag unchanged.
		if (IsInIdle() && (int)_animationId != animator.GetInteger(ANIM_ACTION_ID)) {
			actionShouldStart = true;
		}
	}

	private void NotifyReturnToIdle() {
		OnReturnToIdle?.Invoke();
	}

	private bool IsActive() {
		// Walking up the parents makes this true only when the animator's object and every
		// ancestor are active, as with activeInHierarchy.
		if (animator == null || !animator.gameObject.activeSelf) {
			return false;
		}

		Transform parent = animator.transform.parent;
		while (parent != null) {
			if (!parent.gameObject.activeSelf) {
				return false;
			}

			parent = parent.parent;
		}

		return true;
	}

	private void PlayRisingSound() {
		// PlayerEntitySounds wins over BoardEntitySounds on the same object; with neither, no
		// sound plays.
		PlayerEntitySounds playerEntitySounds = this.gameObject.GetComponent<PlayerEntitySounds>();
		if (playerEntitySounds != null) {
			playerEntitySounds.PlayRiseSound();
		} else {
			BoardEntitySounds boardEntitySounds = this.gameObject.GetComponent<BoardEntitySounds>();
			if (boardEntitySounds != null) {
				boardEntitySounds.PlayRiseSound();
			}
		}
	}
}
