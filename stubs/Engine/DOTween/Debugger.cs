// Stand-in for DOTween's Debugger: its log level and warnings.
using UnityEngine;

namespace DG.Tweening.Core
{
    public static class Debugger
    {
        // 0 logs errors only, 1 adds warnings, 2 logs everything.
        public static int logPriority = 1;

        public static void LogNullTween(Tween t)
        {
            Debug.LogWarning("DOTWEEN ► This Tween is NULL");
        }
    }
}
