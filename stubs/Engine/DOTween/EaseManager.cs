// Stand-in for DOTween's EaseManager: the easing curves (Penner's equations).
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        private const float HalfPi = (float)(Math.PI / 2);
        private const float TwoPi = (float)(Math.PI * 2);

        // The eased fraction of the way at time of duration.
        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude = 1.70158f, float period = 0)
        {
            if (duration <= 0)
            {
                return 1;
            }
            float t = Math.Min(Math.Max(time / duration, 0), 1);
            float s = overshootOrAmplitude;
            switch (easeType)
            {
                // The four Flash eases are plain linear here, unlike DOTween, where they flash
                // back and forth a number of times set by the overshoot value, with the period
                // shaping how the flashes fade.
                case Ease.Linear:
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash:
                    return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * Pow(1 - t, 3);
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1 - Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * Pow(t, 4) : 1 - 8 * Pow(1 - t, 4);
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return 1 - Pow(1 - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16 * Pow(t, 5) : 1 - 16 * Pow(1 - t, 5);
                case Ease.InExpo: return t == 0 ? 0 : Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : 1 - Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t == 0 || t == 1)
                    {
                        return t;
                    }
                    return t < 0.5f ? 0.5f * Pow(2, 20 * t - 10) : 1 - 0.5f * Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? 0.5f * (1 - (float)Math.Sqrt(1 - 4 * t * t))
                        : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
                case Ease.InElastic: return 1 - Elastic(1 - t, s, period);
                case Ease.OutElastic: return Elastic(t, s, period);
                case Ease.InOutElastic:
                    return t < 0.5f ? 0.5f * (1 - Elastic(1 - 2 * t, s, period)) : 0.5f * (1 + Elastic(2 * t - 1, s, period));
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: return 1 - Evaluate(Ease.InBack, 1 - t, 1, s);
                case Ease.InOutBack:
                    return t < 0.5f ? 0.5f * Evaluate(Ease.InBack, 2 * t, 1, s * 1.525f) : 1 - 0.5f * Evaluate(Ease.InBack, 2 - 2 * t, 1, s * 1.525f);
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1 - Bounce(1 - 2 * t)) : 0.5f * (1 + Bounce(2 * t - 1));
                case Ease.INTERNAL_Zero: return 1;
                case Ease.OutQuad:
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }

        private static float Pow(float x, float p)
        {
            return (float)Math.Pow(x, p);
        }

        // Out-elastic: overshoots and settles at 1.
        private static float Elastic(float t, float amplitude, float period)
        {
            if (t == 0 || t == 1)
            {
                return t;
            }
            if (period == 0)
            {
                period = 0.3f;
            }
            float a = Math.Max(amplitude, 1);
            float shift = period / TwoPi * (float)Math.Asin(1 / a);
            return a * Pow(2, -10 * t) * (float)Math.Sin((t - shift) * TwoPi / period) + 1;
        }

        private static float Bounce(float t)
        {
            if (t < 1 / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2 / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
