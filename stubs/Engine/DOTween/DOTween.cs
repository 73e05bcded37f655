// Stand-in for DOTween's DOTween class: creates tweens, runs every live tween on the frame loop and
// controls them by target or id.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            Engine.MainThread.Update += UpdateTweens;
        }

        /// <summary>
        /// Only float, Color and Vector3 tweens can be made here, while DOTween also has To
        /// overloads for int, Vector2, Quaternion, string and more.
        /// </summary>
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, FloatPlugin.Instance);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, ColorPlugin.Instance);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, Vector3Plugin.Instance);
        }

        public static int Play(object targetOrId)
        {
            return Each(Matching(targetOrId), t => t.DoPlay());
        }

        public static int Play(object target, object id)
        {
            return Each(Matching(target, id), t => t.DoPlay());
        }

        public static int PlayForward(object targetOrId)
        {
            return Each(Matching(targetOrId), PlayForward);
        }

        public static int PlayForward(object target, object id)
        {
            return Each(Matching(target, id), PlayForward);
        }

        public static int PlayBackwards(object targetOrId)
        {
            return Each(Matching(targetOrId), PlayBackwards);
        }

        public static int PlayBackwards(object target, object id)
        {
            return Each(Matching(target, id), PlayBackwards);
        }

        public static int Pause(object targetOrId)
        {
            return Each(Matching(targetOrId), t => t.DoPause());
        }

        public static int TogglePause(object targetOrId)
        {
            return Each(Matching(targetOrId), t =>
            {
                if (t.Playing)
                {
                    t.DoPause();
                }
                else
                {
                    t.DoPlay();
                }
            });
        }

        public static int Restart(object targetOrId, bool includeDelay = true)
        {
            return Each(Matching(targetOrId), t => t.DoRestart(includeDelay));
        }

        public static int Restart(object target, object id, bool includeDelay = true)
        {
            return Each(Matching(target, id), t => t.DoRestart(includeDelay));
        }

        public static int Rewind(object targetOrId, bool includeDelay = true)
        {
            return Each(Matching(targetOrId), t => t.DoRewind(includeDelay));
        }

        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            // withCallbacks is ignored here; in DOTween it makes a completed Sequence fire its
            // inner callbacks.
            return Each(Matching(targetOrId), t => t.DoComplete());
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            return Each(Matching(targetOrId), t => t.DoKill(complete));
        }

        internal static void Add(Tween tween)
        {
            _tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        private static void PlayForward(Tween tween)
        {
            tween.SetDirection(false);
            tween.DoPlay();
        }

        private static void PlayBackwards(Tween tween)
        {
            tween.SetDirection(true);
            tween.DoPlay();
        }

        private static List<Tween> Matching(object targetOrId)
        {
            if (targetOrId == null)
            {
                return new List<Tween>();
            }
            return _tweens.Where(t => t.Active && (Equals(t.Target, targetOrId) || Equals(t.Id, targetOrId))).ToList();
        }

        private static List<Tween> Matching(object target, object id)
        {
            return _tweens.Where(t => t.Active && Equals(t.Target, target) && Equals(t.Id, id)).ToList();
        }

        private static int Each(List<Tween> tweens, Action<Tween> action)
        {
            foreach (Tween tween in tweens)
            {
                action(tween);
            }
            return tweens.Count;
        }

        private static void UpdateTweens()
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                try
                {
                    tween.Advance(tween.IsIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }
}
