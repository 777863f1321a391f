/*
 * Tints every Graphic under the object, or a list set through sprite, with the colour interpolated
 * between from and to.
 */
using UnityEngine;
using SLua;
using UnityEngine.UI;

[CustomLuaClass]
public class ColorAnimation : TTweenAnimation
{

    Graphic[] mSprite;
    public Graphic[] sprite
    {
        set
        {
            mSprite = value;
        }
        get
        {
            if (mSprite == null)
            {
                // Without the true flag, inactive children are left out of the cached list.
                mSprite = GetComponentsInChildren<Graphic>();
            }
            return mSprite;
        }
    }
    public Color from = new Color(1, 1, 1, 1);
    public Color to = new Color(1, 1, 1, 1);

    protected override void TweenPlayIntervarl(float value)
    {
        for (int i = 0; i < sprite.Length; i++)
        {
            sprite[i].color = Color.Lerp(from, to, value);
        }
    }
}
