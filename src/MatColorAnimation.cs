/*
 * Tweens a renderer's material colour between from and to, using the Renderer on the same object
 * unless one is set. Reading material gives that renderer its own material instance.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class MatColorAnimation : TTweenAnimation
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
    public Color from = Color.white;
    public Color to = Color.white;
    protected override void TweenPlayIntervarl(float value)
    {
        render.material.color = Color.Lerp(from, to, value);
    }
}
