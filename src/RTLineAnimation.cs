/*
 * Straight-line tween on a RectTransform's anchoredPosition; the z of from and to is dropped.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class RTLineAnimation : LineAnimation
{
	protected override void TweenPlayIntervarl (float value)
	{
		// The cast throws if the transform is not a RectTransform.
		RectTransform t = (RectTransform)transform;
		if (isLockAxes.x == 1) {
			this.from.x = this.to.x = t.anchoredPosition.x;
		}
		if (isLockAxes.y == 1) {
			this.from.y = this.to.y = t.anchoredPosition.y;
		}
		t.anchoredPosition = (from * (1 - value) + to * value);
	}
}
