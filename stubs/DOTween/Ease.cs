// Working replacement for DOTween's Ease: the easing curves, as functions of progress 0..1.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Eases 0..1 progress by Linear through InOutQuint only; DOTween also has Expo, Circ, Elastic,
    /// Back and Bounce.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint }

    internal static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear)
                return t;
            if (ease <= Ease.InOutSine)
            {
                double s = ease == Ease.InSine ? 1 - Math.Cos(t * Math.PI / 2) : ease == Ease.OutSine ? Math.Sin(t * Math.PI / 2) : -(Math.Cos(Math.PI * t) - 1) / 2;
                return (float)s;
            }
            int kind = (ease - Ease.InQuad) % 3, power = 2 + (ease - Ease.InQuad) / 3;
            if (kind == 0)
                return (float)Math.Pow(t, power);
            if (kind == 1)
                return 1f - (float)Math.Pow(1 - t, power);
            return t < 0.5f ? (float)(Math.Pow(2 * t, power) / 2) : 1f - (float)(Math.Pow(2 - 2 * t, power) / 2);
        }
    }
}
