/*
 * Sprite-by-sprite animation on a UI Image; the frame count is the length of the sprite list.
 */
using UnityEngine;
using System.Collections.Generic;
using SLua;
using UnityEngine.UI;

[CustomLuaClass]
[RequireComponent(typeof(Image))]
public class ImageAnimation : FrameAnimation
{
    public Image image;
    public List<Sprite> sprites = new List<Sprite>();
    public string prevName = string.Empty;

    protected override void LoadFrame()
    {
        length = sprites.Count;
    }

    protected override void PlayIntervarl()
    {
        image.sprite = sprites[currentFrame];
        image.SetNativeSize();
        // Keeps each sprite's own pivot by normalizing it: pivot (50,20) in a 100 by 40 rect gives
        // (0.5,0.5).
        var v2 = image.sprite.pivot;
        v2.x /= image.sprite.rect.width;
        v2.y /= image.sprite.rect.height;
        image.rectTransform.pivot = v2;
    }
}
