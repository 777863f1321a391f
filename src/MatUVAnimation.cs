/*
 * Scrolls a texture offset on the renderer's material, also in edit mode. The offset is the tween
 * value times uSpeed and vSpeed, so value 0.5 with the defaults gives (0.5, 0).
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
[ExecuteInEditMode]
public class MatUVAnimation : TTweenAnimation
{
    Renderer _render;
    public Renderer render
    {
        set
        {
            _render = value;
        }

        get
        {
            if (_render == null)
            {
                _render = GetComponent<Renderer>();
            }
            return _render;
        }
    }
    public string propertyName = "_MainTex";
    public float uSpeed = 1;
    public float vSpeed = 0;

    public float from = 0;
    public float to = 1f;
    protected override void TweenPlayIntervarl(float value)
    {
        render.material.SetTextureOffset(propertyName, new Vector2(uSpeed * value, vSpeed * value));
    }
}
