// Stand-in for NGUI 2.x's UITweener (plug-in not shipped): base of the Tween* components; interpolates from->to while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay = 0f;
	// As in NGUI, tweens run on real time by default, so they keep moving while Time.timeScale is low.
	public bool ignoreTimeScale = true;
	[System.NonSerialized] public OnFinished onFinished;

	float mFactor = 0f;
	float mDirection = 1f;
	bool mStarted = false;
	float mStartTime = 0f;
	float mLastTime = -1f;

	float amountPerDelta
	{
		get { return mDirection * (duration > 0f ? 1f / duration : 1000f); }
	}

	float Now
	{
		get { return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time; }
	}

	void OnEnable()
	{
		mLastTime = Now;
	}

	void Update()
	{
		float now = Now;
		float delta = mLastTime < 0f ? Time.deltaTime : Mathf.Max(0f, now - mLastTime);
		mLastTime = now;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = now + delay;
		}
		if (now < mStartTime)
			return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f)
				mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)System.Math.Floor(mFactor);
				mDirection = -mDirection;
			}
		}
		if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			enabled = false;
			if (onFinished != null)
				onFinished(this);
		}
		else
		{
			OnUpdate(mFactor);
		}
	}

	// Enables the tween and plays it from where it is towards to (forward) or from (backward).
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction (from when playing forward, to when backward); the delay applies again.
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	// Applies the value at that factor (0 from, 1 to) to the object.
	protected abstract void OnUpdate(float factor);
}
