/*
 * Holds the global timing switches that every TrunkAnimation reads in Update (pause, real or fixed
 * step, time scale). It also offers static helpers that tween a GameObject's alpha or scale. Each
 * helper gets or adds the needed tween component, writes its from, to and duration, and runs it as
 * a coroutine on one host object created on first use. A tween started this way therefore keeps
 * running after the caller's own coroutines stop. Waits count down on the same host, so they
 * follow pause and time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationTool : TrunkAnimation
{
    public static bool isAutoBite = true;
    public static float realtimeSinceStartup;
    /// <summary>
    /// Multiplies every step of animations whose isReceiveTimeScale is set.
    /// </summary>
    public static float timeScale = 1;
    /// <summary>
    /// When true, steps use Time.deltaTime; when false, they use the fixed 0.017 second gap.
    /// </summary>
    public static bool isRealTime = true;

    /// <summary>
    /// Read only when isRealTime is false: it caps the fixed step at the frame's real deltaTime.
    /// </summary>
    public static bool isFixedUnRealTime = false;

    /// <summary>
    /// While set, animations with isReceivePause skip their whole Update, wait countdowns included.
    /// </summary>
    public static bool isPaused = false;

    static AnimationTool _instance;
    /// <summary>
    /// Built on first use as a new GameObject named AnimationTool; its Update lowers the countdowns
    /// that Wait relies on.
    /// </summary>
    static AnimationTool instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("AnimationTool");
                _instance = go.AddComponent<AnimationTool>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Raised on each call, so waits that run at the same time get distinct countdown keys.
    /// </summary>
    static long waitId;
    /// <summary>
    /// Waits in animation time: the host lowers the countdown by the scaled step and stops lowering
    /// it while paused.
    /// </summary>
    public static IEnumerator Wait(float time)
    {
        yield return instance.StartCoroutine(instance.WaitTime(time, waitId += 1));
    }
    public static void TranslateTo(Transform t, Vector3 p)
    {
        t.localPosition = p;
    }

    public static void TranslateTo(GameObject o, Vector3 p)
    {
        TranslateTo(o.transform, p);
    }
    public static void RotateTo(Transform t, Vector3 p)
    {
        t.localEulerAngles = p;
    }

    public static void RotateTo(GameObject o, Vector3 p)
    {
        RotateTo(o.transform, p);
    }

    public static void SetObjectAlpha(GameObject o, float alpha)
    {
        var cg = o.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.alpha = alpha;
        }
    }

    /// <summary>
    /// Activates the object first because Update, and so the tween, does not run on an inactive
    /// object; destroys the object once playback has ended.
    /// </summary>
    public static IEnumerator YieldPlayNDestroy(TrunkAnimation script)
    {
        if (script == null)
        {
            yield break;
        }
        script.gameObject.SetActive(true);
        yield return instance.StartCoroutine(script.YieldPlay());
        GameObject.Destroy(script.gameObject);
    }

    public static IEnumerator YieldPlayNHide(TrunkAnimation script)
    {
        if (script == null)
        {
            yield break;
        }
        script.gameObject.SetActive(true);
        yield return instance.StartCoroutine(script.YieldPlay());
        script.gameObject.SetActive(false);
    }

    public static IEnumerator YieldPlayNShow(TrunkAnimation script)
    {
        if (script == null)
        {
            yield break;
        }
        script.gameObject.SetActive(true);
        yield return instance.StartCoroutine(script.YieldPlay());
    }

    public static IEnumerator YieldDestroyObjectWithAlpha(GameObject o, float duration)
    {
        if (o == null)
        {
            yield break;
        }

        // Reuses an existing AlphaAnimation; adding one also adds a CanvasGroup, because
        // AlphaAnimation requires it.
        var script = CheckComponent<AlphaAnimation>(o) as AlphaAnimation;
        script.from = 1;
        script.to = 0;
        script.duration = duration;

        yield return instance.StartCoroutine(YieldPlayNDestroy(script));
    }

    /// <summary>
    /// Returns at once; the fade carries on as a coroutine on the host.
    /// </summary>
    public static void DestroyObjectWithAlpha(GameObject o, float duration)
    {
        instance.StartCoroutine(YieldDestroyObjectWithAlpha(o, duration));
    }

    public static IEnumerator YieldDestroyObjectWithScale(GameObject o, float duration, float from, float to)
    {
        if (o == null)
            yield break;

        var script = CheckComponent<ScaleAnimation>(o) as ScaleAnimation;
        // Scale tweens only x and y; z is held at 1.
        script.from = new Vector3(from, from, 1);
        script.to = new Vector3(to, to, 1);
        script.duration = duration;

        yield return instance.StartCoroutine(YieldPlayNDestroy(script));
    }

    public static void DestroyObjectWithScale(GameObject o, float duration, float from, float to)
    {
        instance.StartCoroutine(YieldDestroyObjectWithScale(o, duration, from, to));
    }

    public static IEnumerator YieldHideObjectWithAlpha(GameObject o, float duration)
    {
        if (o == null)
        {
            yield break;
        }

        var script = CheckComponent<AlphaAnimation>(o) as AlphaAnimation;
        script.from = 1;
        script.to = 0;
        script.duration = duration;

        yield return instance.StartCoroutine(YieldPlayNHide(script));
        // Restores full alpha after hiding, so the object is visible the next time it is
        // activated.
        SetObjectAlpha(script.gameObject, 1);
    }

    public static void HideObjectWithAlpha(GameObject o, float duration)
    {
        instance.StartCoroutine(YieldHideObjectWithAlpha(o, duration));
    }

    public static IEnumerator YieldShowObjectWithAlpha(GameObject o, float duration)
    {
        if (o == null)
        {
            yield break;
        }

        var script = CheckComponent<AlphaAnimation>(o) as AlphaAnimation;
        script.from = 0;
        script.to = 1;
        script.duration = duration;

        yield return instance.StartCoroutine(YieldPlayNShow(script));
    }

    public static void ShowObjectWithAlpha(GameObject o, float duration)
    {
        instance.StartCoroutine(YieldShowObjectWithAlpha(o, duration));
    }

    public static IEnumerator YieldHideObjectWithScale(GameObject o, float duration, float from, float to)
    {
        if (o == null)
        {
            yield break;
        }

        var script = CheckComponent<ScaleAnimation>(o) as ScaleAnimation;
        script.from = new Vector3(from, from, 1);
        script.to = new Vector3(to, to, 1);
        script.duration = duration;

        yield return instance.StartCoroutine(YieldPlayNHide(script));
        // Puts the scale back to its start value for the same reason.
        o.transform.localScale = new Vector3(from, from, 1);
    }

    public static void HideObjectWithScale(GameObject o, float duration, float from, float to)
    {
        instance.StartCoroutine(YieldHideObjectWithScale(o, duration, from, to));
    }

    public static IEnumerator YieldShowObjectWithScale(GameObject o, float duration, float from, float to)
    {
        if (o == null)
        {
            yield break;
        }

        var script = CheckComponent<ScaleAnimation>(o) as ScaleAnimation;
        script.from = new Vector3(from, from, 1);
        script.to = new Vector3(to, to, 1);
        script.duration = duration;

        yield return instance.StartCoroutine(YieldPlayNShow(script));
    }

    public static void ShowObjectWithScale(GameObject o, float duration, float from, float to)
    {
        instance.StartCoroutine(YieldShowObjectWithScale(o, duration, from, to));
    }

    public static IEnumerator YieldScale(
        GameObject o,
        float duration,
        float to,
        float from = -1)
    {
        if (o == null)
        {
            yield break;
        }

        var script = CheckComponent<ScaleAnimation>(o) as ScaleAnimation;
        // -1 means start from the current x scale: a current scale of 0.8 with to 1 tweens from
        // (0.8,0.8,1) to (1,1,1).
        if (from == -1)
            from = o.transform.localScale.x;
        script.from = new Vector3(from, from, 1);
        script.to = new Vector3(to, to, 1);
        script.duration = duration;

        // Active state is not changed here, so an inactive object does not advance until it is
        // activated.
        yield return instance.StartCoroutine(script.YieldPlay());
    }

    public static void Scale(GameObject o, float duration, float to, float from = -1)
    {
        instance.StartCoroutine(YieldScale(o, duration, to, from));
    }

    public static IEnumerator YieldAlpha(GameObject o, float duration, float from, float to)
    {
        if (o == null)
        {
            yield break;
        }

        var script = CheckComponent<AlphaAnimation>(o) as AlphaAnimation;
        script.from = from;
        script.to = to;
        script.duration = duration;

        yield return instance.StartCoroutine(script.YieldPlay());
    }

    public static void Alpha(GameObject o, float duration, float from, float to)
    {
        instance.StartCoroutine(YieldAlpha(o, duration, from, to));
    }
    /// <summary>
    /// Returns the object's component of type T, adding one when there is none; callers cast the
    /// result to T.
    /// </summary>
    public static Component CheckComponent<T>(GameObject o)
    {
        Component component = o.GetComponent(typeof(T));
        if (component == null)
        {
            component = o.AddComponent(typeof(T));
        }
        return component;
    }
}
