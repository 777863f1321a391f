/*
 * Base component for the animations. Its Update picks a time step from AnimationTool's static
 * settings, counts down the waits started with WaitTime, and passes the step to OnUpdate.
 * Subclasses override Play, Stop and OnUpdate; YieldPlay plays and then waits until _isPlaying is
 * cleared. The component also runs in edit mode, but auto-play on enable happens only in play
 * mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SLua;


[CustomLuaClass]
[ExecuteInEditMode]
public class TrunkAnimation : MonoBehaviour
{
    [HideInInspector]
    public bool isAutoPlay = false;

    [HideInInspector]
    public bool isReceivePause = true;
    [HideInInspector]
    public bool isReceiveTimeScale = true;
    [HideInInspector]
    public bool isPlayAwake = false;

    protected bool _isPlaying = false;

    protected Vector3 tv3;
    protected Vector2 tv2;

    public virtual void Awake()
    {
        // Play runs with isAutoPlay cleared, and the flag is restored right after.
        if (isPlayAwake)
        {
            var tmp = isAutoPlay;
            isAutoPlay = false;
            Play();
            isAutoPlay = tmp;
        }
    }

    public virtual void OnEnable()
    {
        if (isAutoPlay && Application.isPlaying)
        {
            Play();
        }
    }

    public virtual void OnDisable()
    {

    }

    public virtual void OnDestroy()
    {

    }

    /// <summary>
    /// Fixed step in seconds, used when AnimationTool.isRealTime is false.
    /// </summary>
    protected float gap = 0.017f;

    void EditorUpdate()
    {
    }

    public virtual void Start()
    {
        OnStart();
    }

    public virtual IEnumerator YieldPlay()
    {
        Play();
        while (_isPlaying)
        {
            yield return waitForEndofFrame;
        }
    }

    /// <summary>
    /// Waits for a playback that is already running, without starting one.
    /// </summary>
    public IEnumerator YiedWaitFinish()
    {
        while (isPlaying)
        {
            yield return waitForEndofFrame;
        }
    }

    public bool isPlaying
    {
        get
        {
            return _isPlaying;
        }
    }

    /// <summary>
    /// Extra passes after the first; subclasses decrement it at each wrap.
    /// </summary>
    protected int repeatCout = 0;

    public void SetRepeat(int count)
    {
        repeatCout = count;
    }

    WaitForEndOfFrame waitForEndofFrame = new WaitForEndOfFrame();

    void Update()
    {
        // A paused object also freezes its wait countdowns.
        if (isReceivePause && AnimationTool.isPaused)
        {
            return;
        }

        float dtime = 0;

        if (AnimationTool.isRealTime)
        {
            dtime = Time.deltaTime;
        }
        else
        {
            dtime = gap;

            if (AnimationTool.isFixedUnRealTime)
            {
                // Takes the smaller of the two: frames of 0.01 s step by 0.01, not 0.017.
                dtime = Mathf.Min(gap, Time.deltaTime);
            }
        }

        if (isReceiveTimeScale)
        {
            dtime *= AnimationTool.timeScale;
        }

        for (int i = 0; i < keys.Count; i++)
        {
            // Countdowns are lowered here, so a WaitTime ends only while this object's Update is
            // running.
            currentWaitTime[keys[i]] -= dtime;
        }

        OnUpdate(dtime);
    }

    bool isInit = false;

    /// <summary>
    /// OnInit runs at most once per instance.
    /// </summary>
    public void Init()
    {
        if (!isInit)
        {
            isInit = true;
            OnInit();
        }
    }

    double startTime = 0;

    public virtual void Play()
    {

    }

    public virtual void Stop()
    {

    }
    public virtual void OnStart()
    {

    }

    protected virtual void OnInit()
    {

    }

    protected virtual void OnUpdate(float deltaTime)
    {

    }

    /// <summary>
    /// Counts down by this object's update time and cleans up its entry when done; an id left
    /// behind by a stopped wait restarts its countdown.
    /// </summary>
    protected IEnumerator WaitTime(float second, long id)
    {
        currentWaitTime[id] = second;
        if (!keys.Contains(id))
        {
            keys.Add(id);
        }
        while (currentWaitTime[id] > 0)
        {
            yield return new WaitForEndOfFrame();
        }
        keys.Remove(id);
        currentWaitTime.Remove(id);
    }

    Dictionary<long, float> currentWaitTime = new Dictionary<long, float>();

    List<long> keys = new List<long>();

    public delegate void AnimationCallBackT<T>(T animation);
}
