/*
 * Turns FrameAnimation into a time-based tween. With fps 1 the frame position counts seconds over
 * delay plus duration, and PlayIntervarl maps the time after the delay through animationCurve to a
 * value that subclasses apply in TweenPlayIntervarl. mClock is the running direction: it is copied
 * from isClock at Play and flipped by ping-pong. Each update handles the end first, then calls
 * intervalCallBack, draws and advances.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public abstract class TTweenAnimation : FrameAnimation
{
    public enum TweenPlayType
    {
        Normal = 0,
        PingPong,
    }

    public float delay = 0;
    public float startValue = -1;
    public float duration = 1;
    public TweenPlayType tweenType = TweenPlayType.Normal;

    /// <summary>
    /// Starts with slope 1.7 and ends with slope 0.3, so the motion is quick at first and eases
    /// into 1.
    /// </summary>
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1.7f), new Keyframe(1, 1, 0.3f, 0));

    protected TTweenAnimation()
    {
        
    }

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		animationCurve = null;
	}

    public override void Stop(int frame)
    {
        base.Stop(frame);
    }


    protected virtual void TweenLoadFrame()
    {
        fps = 1;
        length = duration + delay;
        // Clears the one-bounce flag so that each Play can ping-pong again.
        isPingPong = false;
        mClock = isClock;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // A startValue below 0 turns this off; otherwise the tween jumps to that time when enabled
        // and draws it.
        if (startValue >= 0)
        {
            fframe = startValue;
            TweenPlayIntervarl(animationCurve.Evaluate((fframe - delay) / duration));
        }
    }

    protected bool mClock = false;

    /// <summary>
    /// A reversed tween starts at the end and ignores frame.
    /// </summary>
    public override void Play(float frame)
    {
        TweenLoadFrame();
        if (!isClock)
        {
            fframe = length;
        }
        else
        {
            fframe = frame;
        }
        PlayIntervarl();
        _isPlaying = true;
    }

    bool isPingPong = false;

    protected override void PlayIntervarl()
    {
        // Delay 0.5, duration 1 and fframe 1 give a curve input of 0.5; nothing is drawn during
        // the delay.
        if (mClock && fframe >= delay)
        {
           
            var v = animationCurve.Evaluate((fframe - delay) / (duration));
            TweenPlayIntervarl(v);
        }
        else if (!mClock && (length - fframe >= delay))
        {
            // In reverse, the delay is spent at the top: with length 1.5 and duration 1, drawing
            // starts once fframe falls to 1.
            var v = animationCurve.Evaluate(fframe / (duration));
            TweenPlayIntervarl(v);
        }
    }


    protected override void OnUpdate(float deltaTime)
    {
        if (!_isPlaying)
            return;

        if (fframe >= length && mClock)
        {
            if (tweenType == TweenPlayType.PingPong && !isPingPong)
            {
                fframe = length;
                mClock = !mClock;
                if (!isLoop)
                {
                    // Without looping the tween bounces once and then finishes or repeats in the
                    // other direction; with looping it bounces at every end.
                    isPingPong = true;
                }
            }
            else if (isLoop || repeatCout > 0)
            {
                // Keeps the overshoot so that looping timing does not drift.
                fframe -= length;
                if (!isLoop)
                {
                    repeatCout--;
                }
            }
            else
            {
                // Clamps to the end and draws that state before clearing _isPlaying, without
                // calling Stop.
                fframe = length;
                PlayIntervarl();
                _isPlaying = false;
                if (finishedCallBack != null)
                {
                    finishedCallBack(this);
                }
                return;
            }
        }
        else if (fframe <= 0 && !mClock)
        {
            if (tweenType == TweenPlayType.PingPong && !isPingPong)
            {
                fframe = 0;
                mClock = !mClock;
                if (!isLoop)
                {
                    isPingPong = true;
                }
            }
            else if (isLoop || repeatCout > 0)
            {
                fframe += length;
                if (!isLoop)
                {
                    repeatCout--;
                }
            }
            else
            {
                fframe = 0;
                PlayIntervarl();
                _isPlaying = false;
                if (finishedCallBack != null)
                {
                    finishedCallBack(this);
                }
                return;
            }
        }

        if (intervalCallBack != null)
        {
            // Fires on every update, unlike the whole-frame rule in FrameAnimation.
            intervalCallBack(this);
        }

        PlayIntervarl();

        if (mClock)
        {
            fframe += fps * deltaTime;
        }
        else
        {
            fframe -= fps * deltaTime;
        }
    }

    protected virtual void TweenPlayIntervarl(float value)
    {

    }
}
