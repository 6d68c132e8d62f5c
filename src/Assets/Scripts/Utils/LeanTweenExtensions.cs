/*
 * Extension helpers that change only the alpha of a UI Graphic, either at once or as a LeanTween
 * value tween.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Utils
{
    public static class LeanTweenExtensions
    {
        public static LTDescr Alpha(this Graphic graphic, float duration, float from, float to,
            bool ignoreTimeScale = false)
        {
            // Alpha is set to 0 straight away, whatever from is; the tween then writes values
            // going from from to to.
            Color color = graphic.color;
            color.a = 0f;
            graphic.color = color;

            return LeanTween
                .value(graphic.gameObject, a =>
                {
                    // The current color is read again on each step so only alpha changes and any
                    // RGB change made meanwhile is kept.
                    Color color = graphic.color;
                    color.a = a;
                    graphic.color = color;
                }, from, to, duration).setIgnoreTimeScale(ignoreTimeScale);
        }
        
        public static void SetTransparency(this Graphic graphic, float alpha)
        {
            Color newColor = new Color(graphic.color.r, graphic.color.g, graphic.color.b, alpha);
            graphic.color = newColor;
        }
    }
}
