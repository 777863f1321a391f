/*
 * Tweens local scale linearly between from and to, by default from half size to full size.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class ScaleAnimation : TTweenAnimation
{
    public Vector3 from = new Vector3(0.5f, 0.5f, 0.5f);
    public Vector3 to = new Vector3(1, 1, 1);

    protected override void TweenPlayIntervarl(float value)
    {
        transform.localScale = from * (1 - value) + to * value;
    }
}
