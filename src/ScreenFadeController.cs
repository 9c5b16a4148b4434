/*
 * Fades the screen by tweening a color between the fade-in and fade-out colors over fadeTime. Each
 * frame's color goes to a ScreeFadePannel and its alpha to an NGUI panel, and a decoration sprite
 * or battle animation is chosen for the fade. FadeOut and FadeIn set the direction flags and
 * restart one shared coroutine. A call made while the same direction is running does not restart
 * it but queues its callback. When the coroutine ends it clears both flags, runs its own callback,
 * then runs the queued ones once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

public class ScreenFadeController : MonoBehaviour
{
    public enum FadeDecoType
    {
        Default, //0
        AnimBattleIn,
        AnimBattleOut,
        None 
    }

    [SerializeField]
    private ScreeFadePannel panel;
    [SerializeField]
    private Color fadeOutColor;
    [SerializeField]
    private Color fadeInColor;
    [SerializeField]
    private AnimationCurve fadeOutCurve;
    [SerializeField]
    private AnimationCurve fadeInCurve;
    [SerializeField]
    private float fadeTime;

    [SerializeField]
    private UIPanel nguiPanel;
    [SerializeField]
    private UISprite defaultSprite;
    [SerializeField]
    private Animation battleFadeInAnimation;
    [SerializeField]
    private Animation battleFadeOutAnimation;

    private bool IsFadingOut { get; set; }
    private bool IsFadingIn { get; set; }

    public float FadeTime { get { return this.fadeTime; } }

    private System.Action queuedActions;

    /// <summary>
    /// Runs from fadeInColor to fadeOutColor along fadeOutCurve. A FadeIn in progress is replaced
    /// and its onFinished never runs, though queued callbacks still fire when the new fade ends.
    /// </summary>
    public void FadeOut(System.Action onFinished = null, FadeDecoType decoType = FadeDecoType.Default)
    {
        if (this.IsFadingOut)
        {
            if (onFinished != null)
                this.queuedActions += onFinished;
            return;
        }
        this.IsFadingIn = false;
        this.IsFadingOut = true;
        this.StartFadeCoroutine(this.fadeInColor, this.fadeOutColor, this.fadeOutCurve, this.fadeTime, onFinished);
        this.SetDecoration(decoType);
    }

    public void FadeIn(System.Action onFinished = null, FadeDecoType decoType = FadeDecoType.Default)
    {
        if (this.IsFadingIn)
        {
            if (onFinished != null)
                this.queuedActions += onFinished;
            return;
        }
        this.IsFadingIn = true;
        this.IsFadingOut = false;
        this.StartFadeCoroutine(this.fadeOutColor, this.fadeInColor, this.fadeInCurve, this.fadeTime, onFinished);
        this.SetDecoration(decoType);
    }

    public void SetClearScreen()
    {
        this.setPanelColor(this.fadeInColor);
        this.SetDecoration(FadeDecoType.None);
        this.IsFadingIn = false;
        this.IsFadingOut = false;
    }

    private void StartFadeCoroutine(Color startColor, Color endColor, AnimationCurve tweenCurve, float time, System.Action onFinished)
    {
        // Stopping every coroutine on this component keeps a single fade writing the panel color
        // at a time.
        StopAllCoroutines();
        StartCoroutine(this.FadeCoroutine(startColor, endColor, tweenCurve, time, onFinished));
    }

    private IEnumerator FadeCoroutine(Color startColor, Color endColor, AnimationCurve tweenCurve, float time, System.Action onFinished)
    {
        var timeElapsed = 0f;
        var tweenPoint = 0f;
        // Each frame samples the curve at elapsed/time: 0.25s into a 0.5s fade evaluates the curve
        // at 0.5 and lerps the colors by the result. With time at or below zero the loop is
        // skipped, and the end color and callbacks are applied at once, before the caller sets the
        // decoration.
        while (timeElapsed < time)
        {
            tweenPoint = tweenCurve.Evaluate(timeElapsed / time);
            var interpolatedColor = Color.Lerp(startColor, endColor, tweenPoint);
            this.setPanelColor(interpolatedColor);

            yield return null;
            // Time is added after the yield, so the first frame always samples the curve at 0;
            // smoothDeltaTime evens out frame-time spikes.
            timeElapsed += Time.smoothDeltaTime;
        }
        // The end color is written explicitly because the last sampled point is usually short of
        // 1.
        this.setPanelColor(endColor);
        this.IsFadingIn = false;
        this.IsFadingOut = false;

        if (onFinished != null)
            onFinished();
        if (this.queuedActions != null)
        {
            this.queuedActions();
            // Cleared after invoking so that queued callbacks fire only once.
            this.queuedActions = null;
        }
    }

    private void setPanelColor(Color color)
    {
        if (null != this.nguiPanel)
            this.nguiPanel.alpha = color.a;

        if (null != this.panel)
        {
            // A fully transparent color deactivates the panel object instead of coloring it, and
            // any visible alpha reactivates it first.
            if (color.a < float.Epsilon)
            {
                if (this.panel.gameObject.activeSelf)
                    this.panel.gameObject.SetActive(false);
                return;
            }

            if (!this.panel.gameObject.activeSelf)
                this.panel.gameObject.SetActive(true);
            this.panel.setColor(color);
        }
    }

    /// <summary>
    /// Default and the two battle types each show exactly one of the sprite and the two animations,
    /// and None shows none. The battle types also restart their animation.
    /// </summary>
    private void SetDecoration(FadeDecoType decoType)
    {
        switch (decoType)
        {
            case FadeDecoType.None:
                {
            		defaultSprite.gameObject.SetActive(false);
		            this.battleFadeInAnimation.gameObject.SetActive(false);
		            this.battleFadeOutAnimation.gameObject.SetActive(false);
            	}
            	break;
            case FadeDecoType.Default:
            	{
		            this.defaultSprite.gameObject.SetActive(true);
		            this.battleFadeInAnimation.gameObject.SetActive(false);
		            this.battleFadeOutAnimation.gameObject.SetActive(false);
            	}
            	break;
            case FadeDecoType.AnimBattleIn:
            	{
            		defaultSprite.gameObject.SetActive(false);
		            this.battleFadeInAnimation.gameObject.SetActive(true);
		            this.battleFadeInAnimation.Play();
		            this.battleFadeOutAnimation.gameObject.SetActive(false);
            	}
            	break;
            case FadeDecoType.AnimBattleOut:
            	{
		            this.defaultSprite.gameObject.SetActive(false);
		            this.battleFadeInAnimation.gameObject.SetActive(false);
		            this.battleFadeOutAnimation.gameObject.SetActive(true);
		            this.battleFadeOutAnimation.Play();
            	}
                break;
            default:
                break;
        }
    }
}
