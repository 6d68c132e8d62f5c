using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Utils
{
    public static class LeanTweenExtensions
    {
        /// <summary>
        /// The alpha is zeroed first, so the graphic is invisible until the tween's first update
        /// even when from is nonzero.
        /// </summary>
        public static LTDescr Alpha(this Graphic g, float duration, float from, float to,
            bool ignoreTimeScale = false)
        {
            Color color = g.color;
            color.a = 0f;
            g.color = color;

            return LeanTween
                .value(g.gameObject, a =>
                {
                    Color color = g.color;
                    color.a = a;
                    g.color = color;
                }, from, to, duration).setIgnoreTimeScale(ignoreTimeScale);
        }
        
        /// <summary>
        /// Keeps RGB and replaces only alpha.
        /// </summary>
        public static void SetTransparency(this Graphic g, float alpha)
        {
            Color newColor = new Color(g.color.r, g.color.g, g.color.b, alpha);
            g.color = newColor;
        }
    }
}
