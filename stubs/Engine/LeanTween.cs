// Stand-in for the LeanTween library: linear move (anchoredPosition) and scale (localScale) tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween
{
    class Tween
    {
        public UnityEngine.Object target;
        public Vector3 from, to;
        public float time, elapsed;
        public Action<Vector3> apply;
    }

    static readonly List<Tween> tweens = new List<Tween>();

    public static object move(RectTransform rt, Vector3 to, float time)
    {
        return Add(rt, rt.anchoredPosition, new Vector3(to.x, to.y), time, v => rt.anchoredPosition = v);
    }

    public static object scale(GameObject go, Vector3 to, float time)
    {
        return Add(go, go.transform.localScale, to, time, v => go.transform.localScale = v);
    }

    static Tween Add(UnityEngine.Object target, Vector3 from, Vector3 to, float time, Action<Vector3> apply)
    {
        var tw = new Tween { target = target, from = from, to = to, time = time, apply = apply };
        tweens.Add(tw);
        return tw;
    }

    // Called by the engine once per frame: advances every tween in start order, so a later tween
    // on the same target wins; finished tweens and those whose target was destroyed are dropped.
    internal static void Update(float dt)
    {
        tweens.RemoveAll(tw =>
        {
            if (!tw.target)
            {
                return true;
            }
            tw.elapsed += dt;
            // The tolerance ends a tween on time despite float steps (5 * 0.02f < 0.1f).
            bool done = tw.elapsed + 1E-04f >= tw.time;
            tw.apply(done ? tw.to : Vector3.Lerp(tw.from, tw.to, tw.elapsed / tw.time));
            return done;
        });
    }
}
