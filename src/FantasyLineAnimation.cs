/*
 * Moves an object from from to to along a bent path: the straight-line position plus a sideways
 * offset whose size follows fantasyCurve, scaled by the from–to distance and by fantasyCurveRange.
 * The default curve is zero at both ends, so the path starts and ends on the straight line. The
 * object can also be turned to follow the curve.
 */
using SLua;
using UnityEngine;

[CustomLuaClass]
public class FantasyLineAnimation : TTweenAnimation
{
    public AnimationCurve fantasyCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));//飞行曲线
    public float fantasyCurveRange = 1;//调整弯曲强度
    public Vector3 isLockAxes = new Vector3(0, 0, 1);
    public bool IsLineDirection;
    public Vector3 from = new Vector3();
    public Vector3 to = new Vector3();
    public FantasyLineAnimation() { }

    float sinResult;
    float cosResult;
    protected override void TweenLoadFrame()
    {
        base.TweenLoadFrame();

        // The angle of the line in the xy plane, worked out once per Play from the endpoints at
        // that moment.
        float angle = Mathf.Atan2(to.y - from.y, to.x - from.x);
        float distance = Vector3.Distance(from, to);
        sinResult = (Mathf.Sin(angle) * distance) * (fantasyCurveRange);
        cosResult = (Mathf.Cos(angle) * distance) * (fantasyCurveRange);
    }

    protected override void TweenPlayIntervarl(float value)
    {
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
        var v3 = new Vector3(1, 1, 0);
        float offsetValue = fantasyCurve.Evaluate(value);
        // (-sin, cos) is the line direction turned 90 degrees: from (0,0) to (10,0) with range 1
        // gives cosResult 10, so a curve value of 0.5 shifts y by 5.
        v3.x = isLockAxes.x == 1 ? 0 : -offsetValue * sinResult;
        v3.y = isLockAxes.y == 1 ? 0 : offsetValue * cosResult;

        transform.localPosition = (from * (1 - value) + to * value) + v3;

        if (IsLineDirection)
        {
            CalculateRotation(value, gameObject);
        }
    }

    /// <summary>
    /// Turns around z by the slope of fantasyCurve, measured as a difference over one frame's
    /// deltaTime; in reverse the angle is offset by 180 degrees.
    /// </summary>
    protected void CalculateRotation(float TimeValue, GameObject Obj)
    {
        float v1 = fantasyCurve.Evaluate(TimeValue);
        float v2 = fantasyCurve.Evaluate(TimeValue + Time.deltaTime);

        float va = (Mathf.Atan((v2 - v1) / Time.deltaTime)) * 180 / 3.1415926f;//弧度除以pi在乘与180，弧度转角度
        if (mClock)
        {
            Obj.transform.localEulerAngles = new Vector3(0, 0, va);
        }
        else
        {
            Obj.transform.localEulerAngles = new Vector3(0, 0, va - 180);
        }
    }
}
