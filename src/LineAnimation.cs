/*
 * Moves the local position in a straight line between from and to by the tween value.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class LineAnimation : TTweenAnimation
{
    public Vector3 isLockAxes = new Vector3(0, 0, 1);
    public Vector3 from = new Vector3();
    public Vector3 to = new Vector3();
    protected override void TweenPlayIntervarl(float value)
    {
        // A locked axis copies the current position into both ends on each step, so the tween
        // never moves it; z is locked by default.
        if (isLockAxes.x == 1)
        {
            from.x = to.x = transform.localPosition.x;
        }
        if (isLockAxes.y == 1)
        {
            from.y = to.y = transform.localPosition.y;
        }
        if (isLockAxes.z == 1)
        {
            from.z = to.z = transform.localPosition.z;
        }
        transform.localPosition = (from * (1 - value) + to * value);
    }
}
