/*
 * Animates one named property of an assigned material as a float, a vector or a colour, as
 * animationType selects. Each of the three cases reads only its own pair of from and to fields.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class ShaderAnimation : TTweenAnimation
{
    public Material mat;
    public ShaderAnimationType animationType;
    public string shaderName = string.Empty;
    public float fromF = 0f;
    public float toF = 1f;
    public Vector3 fromV = Vector3.zero;
    public Vector3 toV = Vector3.one;
    public Color fromC = Color.white;
    public Color toC = Color.black;

    public override void Awake()
    {
        base.Awake();
    }

    protected override void TweenPlayIntervarl(float value)
    {
        switch (animationType)
        {
            case ShaderAnimationType.Float:
                mat.SetFloat(shaderName, Mathf.Lerp(fromF, toF, value));
                break;
            case ShaderAnimationType.Vector:
                // Z is first interpolated between reciprocals and then lerped again: fromV.z 1,
                // toV.z 2 and value 0.5 give toV1.z 1.333 and z 1.167, while values 0 and 1 still
                // give 1 and 2.
                var toZ = 1 / toV.z;
                var fromZ = 1 / fromV.z;
                var toV1 = new Vector3(toV.x, toV.y, 1 / (fromZ - (fromZ - toZ) * value));
                mat.SetVector(shaderName, Vector3.Lerp(fromV, toV1, value));
                break;
            case ShaderAnimationType.Color:
                mat.SetColor(shaderName, Color.Lerp(fromC, toC, value));
                break;
            default:
                break;
        }
    }
}
