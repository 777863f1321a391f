/*
 * Fades a UI object by driving its CanvasGroup alpha with the tween value. The list of Graphics is
 * built on first use, including inactive children, and is built again after each Play.
 */
using UnityEngine;
using SLua;
using UnityEngine.UI;

[CustomLuaClass]
[RequireComponent (typeof(CanvasGroup))]
public class AlphaAnimation : TTweenAnimation
{
    public float to;
    public float from = 1;

    Graphic[] mSprite;
    CanvasGroup canvasGroup;
    public Graphic[] sprite
    {
        get
        {
            if (mSprite == null)
            {
                mSprite = GetComponentsInChildren<Graphic>(true);
            }
            
            return mSprite;
        }
    }
    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }
    public override void Play(float frame)
    {
        mSprite = null;
        base.Play(frame);
    }
    protected override void TweenPlayIntervarl(float value)
    {
        if (canvasGroup != null)
        {
            // Linear mix of from and to: from 1, to 0 and value 0.25 give alpha 0.75.
            canvasGroup.alpha = from * (1 - value) + to * value;
        }
    }
}
