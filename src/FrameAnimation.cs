/*
 * Frame player driven by TrunkAnimation's Update: a float frame position moves by fps times the
 * step, forward or backward, and subclasses draw the current frame in PlayIntervarl. The frame
 * count comes from LoadFrame, which runs once on first use and again after ReloadFrame. Each
 * update handles wrapping or finishing, then fires the frame-change callback, draws, and only then
 * advances. The end is therefore detected one update after it is passed.
 */
using UnityEngine;
using System;
using System.Collections;
using SLua;

[CustomLuaClass]
public class FrameAnimation : TrunkAnimation
{
    public Action<FrameAnimation> intervalCallBack;
    public Action<FrameAnimation> finishedCallBack;

    [HideInInspector]
    public float fps = 30;
    [HideInInspector]
    public bool isLoop = false;
    [HideInInspector]
    public bool isClock = true;
    [HideInInspector]
    public float fframe = 0;

    /// <summary>
    /// Frame count; the getter runs the load on first use.
    /// </summary>
    float _length;

    public float length
    {
        set
        {
            _length = value;
        }
        get
        {
            InitFrame();
            return _length;
        }
    }

    bool isLoadedFrames = false;

    bool isLoading = false;

    public int currentFrame
    {
        get
        {
            return (int)fframe;
        }
    }

    float prevIntFrame = 0;

    /// <summary>
    /// Forward, the next frame is clamped to the last one: fframe 9.3 with length 10 gives 9. In
    /// reverse it is the current frame, clamped at 0.
    /// </summary>
    protected int GetNextIntFrame()
    {
        if (isClock)
        {
            var v1 = (int)fframe + 1;
            var v2 = (int)length;
            return v1 >= v2 ? v2 - 1 : v1;
        }
        else
        {
            var v1 = (int)fframe;
            return v1 < 0 ? 0 : v1;
        }
    }

    /// <summary>
    /// The two results differ only below zero in reverse: fframe -0.5 floors to -1, while
    /// truncation gives 0.
    /// </summary>
    protected int GetFixedIntCurrentFrame()
    {
        if (isClock)
        {
            return currentFrame;
        }
        else
        {
            return Mathf.FloorToInt(fframe);
        }
    }

    public override void Play()
    {
        Play(0);
    }

    public override void Stop()
    {
        Stop(0);
    }

    public IEnumerator YieldPlay(int frame)
    {
        Play(frame);

        while(_isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// In reverse, frame counts back from the end: length 10 and frame 0 start at 9. Setting
    /// prevIntFrame one below makes the first update fire intervalCallBack.
    /// </summary>
    public virtual void Play(float frame)
    {
        InitFrame();

        if (length <= 0)
        {
            return;
        }

        if (!this.isClock)
        {
            frame = length - frame - 1;
        }
        _isPlaying = true;
        fframe = frame % length;
        prevIntFrame = fframe - 1;
        PlayIntervarl();
    }

    public virtual void Stop(int frame)
    {
        _isPlaying = false;
        fframe = frame;

        ShowFrame(fframe);
    }

    public void ShowFrame(float frame)
    {
        InitFrame();
        fframe = frame;
        PlayIntervarl();
    }

    /// <summary>
    /// isLoadedFrames is set before LoadFrame runs, so a LoadFrame that reads length does not load
    /// a second time.
    /// </summary>
    void InitFrame()
    {
        if (!isLoadedFrames && !isLoading)
        {
            isLoading = true;
            isLoadedFrames = true;
            LoadFrame();
        }
        isLoading = false;
    }

    public void ReloadFrame()
    {
        isLoadedFrames = false;
        isLoading = false;
    }

    protected override void OnUpdate(float deltaTime)
    {
        if (!_isPlaying)
            return;

        if (fframe >= length && isClock)
        {
            if (isLoop || repeatCout > 0)
            {
                while(fframe >= length)
                {
                    fframe -= length;
                    // prevIntFrame moves by the same amount, so the wrap itself does not trip the
                    // callback's one-frame test.
                    prevIntFrame -= length;
                }
                 
                if(!isLoop)
                {
                    // One decrement per wrap: SetRepeat(2) gives three passes in all.
                    repeatCout--;
                }
            }
            else
            {
                // Finishing snaps to the last frame and draws it before the callback runs.
                Stop((int)length - 1);
                if (finishedCallBack != null)
                {
                    finishedCallBack(this);
                }
                return;
            }
        }

        if (fframe < 0 && !isClock)
        {
            if (isLoop || repeatCout > 0)
            {
                while(fframe < 0)
                {
                    fframe += length;
                    prevIntFrame += length;
                }
                if(!isLoop)
                {
                    repeatCout--;
                }
            }
            else
            {
                Stop(0);
                if (finishedCallBack != null)
                {
                    finishedCallBack(this);
                }
                return;
            }
        }


        if (intervalCallBack != null)
        {
            // Fires only after moving at least one whole frame; at 30 fps with 0.016 s steps that
            // is about every third update.
            if (Mathf.Abs(fframe - prevIntFrame) >= 1)
            {
                intervalCallBack(this);
                prevIntFrame = currentFrame;
            }
        }

        PlayIntervarl();

        if (isClock)
        {
            fframe += fps * deltaTime;
        }
        else
        {
            fframe -= fps * deltaTime;
        }
    }

    protected virtual void LoadFrame()
    {

    }

    protected virtual void PlayIntervarl()
    {

    }

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		// Drops the delegates so the component no longer holds the callers' targets.
		intervalCallBack = null;
		finishedCallBack = null;
	}
}
