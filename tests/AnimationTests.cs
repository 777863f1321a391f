using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnimationTests
{
    /// <summary>
    /// Both keys have tangent 1, so the curve is the straight line value = time. An alpha tween
    /// from 0 to 1 on it reads exactly its share of the elapsed duration.
    /// </summary>
    static readonly AnimationCurve linear = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));

    static T Tw<T>(string name = "t") where T : TTweenAnimation
    {
        var t = new GameObject(name).AddComponent<T>();
        t.duration = 0.5f;
        return t;
    }

    /// <summary>
    /// Expects the object to carry a CanvasGroup by the time it is read; the alpha tweens and
    /// AnimationTool's alpha helpers leave one there, and a missing one throws here.
    /// </summary>
    static float Alpha(Component c) => c.GetComponent<CanvasGroup>().alpha;

    [Fact]
    public void EachTweenKindReachesItsEndValue()
    {
        H.Fresh();
        var a = Tw<AlphaAnimation>();
        a.to = 0.25f;
        var s = Tw<ScaleAnimation>();
        s.to = new Vector3(2, 3, 1);
        var r = Tw<RotateAnimation>();
        r.to = new Vector3(0, 0, 90);
        var l = Tw<LineAnimation>();
        l.to = new Vector3(4, 5, 6);
        var rt = new GameObject("rt", typeof(RectTransform)).AddComponent<RTLineAnimation>();
        rt.to = new Vector3(7, 8);
        rt.duration = 0.5f;
        var img = new GameObject("c").AddComponent<Image>();
        var c = img.gameObject.AddComponent<ColorAnimation>();
        c.to = new Color(1, 0, 0, 1);
        c.duration = 0.5f;
        var m = Tw<MatColorAnimation>();
        m.to = new Color(0, 1, 0, 1);
        var mr = m.gameObject.AddComponent<MeshRenderer>();
        var uv = m.gameObject.AddComponent<MatUVAnimation>();
        uv.vSpeed = 3;
        uv.duration = 0.5f;
        // One material is shared by the three shader tweens; each writes its own property name,
        // _P0 to _P2, so they do not overwrite each other.
        var mat = new Material((Shader)null);
        var sh = new ShaderAnimation[3];
        for (int i = 0; i < 3; i++)
        {
            sh[i] = Tw<ShaderAnimation>();
            sh[i].mat = mat;
            // The indices 0, 1 and 2 pick the three ShaderAnimationType kinds: index 0 is given
            // toF, index 1 fromV and toV, and index 2 keeps its defaults, which end on
            // Color.black.
            sh[i].animationType = (ShaderAnimationType)i;
            sh[i].shaderName = "_P" + i;
        }
        sh[0].toF = 5;
        sh[1].fromV = new Vector3(0, 0, 1);
        sh[1].toV = new Vector3(2, 4, 2);
        var f = Tw<FantasyLineAnimation>();
        f.to = new Vector3(10, 0, 0);
        // The fantasy curve is 0 at both ends and 1 halfway, so the path bows away from the
        // straight line to (10, 0, 0) yet still ends on it; 0.3 s in, y is above 1.
        f.fantasyCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        var fx = Tw<FantasyLineAnimation>();
        fx.transform.localPosition = new Vector3(3, 0, 0);
        // A 1 in isLockAxes keeps that axis where it started: x stays at 3 although to.x is 0,
        // while the free y travels to 10.
        fx.isLockAxes = new Vector3(1, 0, 1);
        fx.to = new Vector3(0, 10, 0);
        fx.fantasyCurve = f.fantasyCurve;
        var all = new TTweenAnimation[] { a, s, r, l, rt, c, m, uv, sh[0], sh[1], sh[2], f, fx };
        foreach (var t in all)
        {
            t.Play();
        }
        // Checked before any frame runs: Play writes the vector tween's fromV at once.
        H.Near(sh[1].fromV, (Vector3)H.Prop(mat, "_P1"));
        Engine.Run(0.3f);
        Assert.True(f.transform.localPosition.y > 1);
        Engine.Run(0.6f);
        Assert.All(all, t => Assert.False(t.isPlaying));
        Assert.Equal(0.25f, Alpha(a));
        H.Near(new Vector3(2, 3, 1), s.transform.localScale);
        H.Near(new Vector3(0, 0, 90), r.transform.localEulerAngles);
        // The test expects z to stay 0 although to.z is 6.
        H.Near(new Vector3(4, 5, 0), l.transform.localPosition);
        H.Near(new Vector3(7, 8, 0), ((RectTransform)rt.transform).anchoredPosition);
        Assert.Equal(new Color(1, 0, 0, 1), img.color);
        Assert.Equal(new Color(0, 1, 0, 1), mr.material.color);
        Assert.Equal(new Vector2(1, 3), H.Prop(mr.material, "_MainTex_ST"));
        Assert.Equal(5f, H.Prop(mat, "_P0"));
        H.Near(new Vector3(2, 4, 2), (Vector3)H.Prop(mat, "_P1"));
        Assert.Equal(Color.black, H.Prop(mat, "_P2"));
        H.Near(new Vector3(10, 0, 0), f.transform.localPosition);
        H.Near(new Vector3(3, 10, 0), fx.transform.localPosition);
    }

    [Fact]
    public void ReversePingPongRepeatLoopAndDelay()
    {
        H.Fresh();
        // Local helper: an alpha tween from 0 to 1 on the linear curve, changed by set before
        // Play, so each variant differs only in the one option it sets.
        AlphaAnimation A(Action<AlphaAnimation> set)
        {
            var t = Tw<AlphaAnimation>();
            t.from = 0;
            t.to = 1;
            t.animationCurve = linear;
            set(t);
            t.Play();
            return t;
        }
        var rev = A(t => t.isClock = false);
        var pp = A(t => t.tweenType = TTweenAnimation.TweenPlayType.PingPong);
        var rep = A(t => t.SetRepeat(2));
        var loop = A(t => t.isLoop = true);
        var del = A(t => t.delay = 0.5f);
        int fin = 0;
        // Set after Play; the count of 1 shows finishedCallBack runs once when all passes end, not
        // once per pass.
        rep.finishedCallBack = t => fin++;
        // Reversed play starts from to, so alpha is 1 before any frame. The delayed tween also
        // reads 1 although from is 0, both now and at 0.4 s, so nothing is written while the delay
        // lasts.
        Assert.Equal(1, Alpha(rev));
        Assert.Equal(1, Alpha(del));
        Engine.Run(0.4f);
        Assert.Equal(1, Alpha(del));
        Engine.Run(0.14f);
        Assert.True(pp.isPlaying && Alpha(pp) > 0.9f);
        // At 1.2 s the reversed, ping-pong and delayed tweens (0.5 s, 0.5 s there and back, and
        // 0.5 + 0.5 s) have ended. The repeated one is still running, as three passes of 0.5 s
        // take 1.5 s. Ping-pong ends back on from, 0.
        Engine.Run(0.66f);
        Assert.False(rev.isPlaying || pp.isPlaying || del.isPlaying);
        Assert.Equal(0, Alpha(rev));
        Assert.Equal(0, Alpha(pp));
        Assert.Equal(1, Alpha(del));
        Assert.True(rep.isPlaying);
        Engine.Run(0.5f);
        Assert.False(rep.isPlaying);
        Assert.Equal(1, fin);
        Engine.Run(5);
        Assert.True(loop.isPlaying);
    }

    [Fact]
    public void ImageAnimationCallsBackPerFrameAndEndsOnTheLastFrame()
    {
        H.Fresh();
        var a = new GameObject("i").AddComponent<ImageAnimation>();
        a.image = a.GetComponent<Image>();
        for (int i = 0; i < 4; i++)
        {
            a.sprites.Add(new Sprite { name = "s" + i, pivot = new Vector2(25 * i, 50) });
        }
        a.fps = 50;
        var seen = new List<int>();
        int fin = 0;
        a.intervalCallBack = f => seen.Add(f.currentFrame);
        a.finishedCallBack = f => fin++;
        // SetRepeat(1) adds one pass: the callbacks see frames 0 to 3 twice. At 50 fps that takes
        // 8 × 0.02 s, well inside the 0.3 s run.
        a.SetRepeat(1);
        a.Play();
        Assert.Equal("s0", a.image.sprite.name);
        Engine.Run(0.3f);
        Assert.Equal(new[] { 0, 1, 2, 3, 0, 1, 2, 3 }, seen);
        Assert.Equal(1, fin);
        Assert.Equal("s3", a.image.sprite.name);
        // The image's pivot follows the sprite shown last: s3 was made with pivot (75, 50) and the
        // image ends on (0.75, 0.5).
        Assert.Equal(new Vector2(0.75f, 0.5f), a.image.rectTransform.pivot);
        seen.Clear();
        // Reversed, the frames run 3 to 0 and end on s0; this second Play runs a single pass, so
        // the earlier SetRepeat(1) does not carry over.
        a.isClock = false;
        a.Play();
        Engine.Run(0.3f);
        Assert.Equal(new[] { 3, 2, 1, 0 }, seen);
        Assert.Equal(2, fin);
        Assert.Equal("s0", a.image.sprite.name);
    }

    [Fact]
    public void ToolHidesShowsScalesAndDestroys()
    {
        H.Fresh();
        GameObject a = new GameObject("a"), s = new GameObject("s"), d = new GameObject("d"), e = new GameObject("e");
        AnimationTool.HideObjectWithAlpha(a, 0.2f);
        AnimationTool.HideObjectWithScale(s, 0.2f, 1, 0.5f);
        AnimationTool.DestroyObjectWithAlpha(d, 0.2f);
        AnimationTool.DestroyObjectWithScale(e, 0.2f, 1, 0);
        Engine.Run(0.4f);
        // Hiding deactivates the objects and puts alpha and scale back to 1, so a later show
        // starts from normal values; the destroyed objects compare false.
        Assert.False(a.activeSelf || s.activeSelf);
        Assert.Equal(1, Alpha(a.transform));
        Assert.Equal(Vector3.one, s.transform.localScale);
        Assert.True(!d && !e);
        AnimationTool.ShowObjectWithAlpha(a, 0.2f);
        AnimationTool.ShowObjectWithScale(s, 0.2f, 0.5f, 2);
        Assert.True(a.activeSelf && s.activeSelf);
        Assert.Equal(0, Alpha(a.transform));
        Engine.Run(0.4f);
        Assert.Equal(1, Alpha(a.transform));
        Assert.Equal(new Vector3(2, 2, 1), s.transform.localScale);
        AnimationTool.Scale(s, 0.2f, 3);
        AnimationTool.Alpha(a, 0.2f, 1, 0.5f);
        Engine.Run(0.4f);
        Assert.Equal(new Vector3(3, 3, 1), s.transform.localScale);
        Assert.Equal(0.5f, Alpha(a.transform));
    }

    [Fact]
    public void WaitFollowsPauseAndTimeScale()
    {
        H.Fresh();
        var host = new GameObject("h").AddComponent<MonoBehaviour>();
        var done = new bool[2];
        IEnumerator W(float t, int i)
        {
            yield return host.StartCoroutine(AnimationTool.Wait(t));
            done[i] = true;
        }
        // At time scale 0.5 a 1 s wait takes 2 s of engine time: not done at 1.5 s, done by 2.1 s.
        AnimationTool.timeScale = 0.5f;
        host.StartCoroutine(W(1, 0));
        Engine.Run(1.5f);
        Assert.False(done[0]);
        Engine.Run(0.6f);
        Assert.True(done[0]);
        // While paused, time does not count towards a wait: after 2 s a 0.1 s wait is still open,
        // and it ends within 0.3 s of unpausing.
        AnimationTool.isPaused = true;
        host.StartCoroutine(W(0.1f, 1));
        Engine.Run(2);
        Assert.False(done[1]);
        AnimationTool.isPaused = false;
        Engine.Run(0.3f);
        Assert.True(done[1]);
        var w = new GameObject("w").AddComponent<Waiter>();
        int ends = 0;
        IEnumerator Same()
        {
            yield return w.StartCoroutine(w.Wait(0.2f));
            ends++;
        }
        w.StartCoroutine(Same());
        Engine.Run(0.1f);
        // Deactivating the object cuts off the first Same; the restarted one is expected still to
        // wait after 0.3 s, longer than its 0.2 s, and ends reaching exactly 1 shows only one run
        // finishes.
        w.gameObject.SetActive(false);
        w.gameObject.SetActive(true);
        w.StartCoroutine(Same());
        Engine.Run(0.3f);
        Assert.Equal(0, ends);
        Engine.Run(0.5f);
        Assert.Equal(1, ends);
    }

    class Waiter : TrunkAnimation
    {
        public IEnumerator Wait(float t) => WaitTime(t, 1);
    }
}
