// Stand-in for DOTween's TweenExtensions: controlling and querying one tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t.DoPlay();
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.DoPause();
            return t;
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            t.DoRestart(includeDelay);
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            t.DoRewind(includeDelay);
        }

        public static void Complete(this Tween t)
        {
            t.DoComplete();
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }

        public static bool IsActive(this Tween t)
        {
            return t.Active;
        }

        public static bool IsInitialized(this Tween t)
        {
            return t.Active && t.Started;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.Active && t.Playing;
        }

        public static bool IsComplete(this Tween t)
        {
            return t.Active && t.Completed;
        }
    }
}
