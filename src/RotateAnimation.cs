/*
 * Interpolates local Euler angles component by component, so the rotation follows the numbers
 * rather than the shortest turn.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class RotateAnimation : TTweenAnimation
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.one * 180;
    protected override void TweenPlayIntervarl(float value)
    {
        transform.localEulerAngles = from * (1 - value) + to * value;
    }
}
