// Stand-in for Unity's Screen (a 1920x1080 landscape phone), SleepTimeout, QualitySettings and Camera.
using System.Linq;
using Engine;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // The active camera tagged MainCamera, else the first active one; a scene without one gets a "Main Camera".
        public static Camera main
        {
            get
            {
                Camera[] all = FindObjectsOfType<Camera>();
                Camera found = all.FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")) ?? all.FirstOrDefault(c => c.enabled);
                if (found == null)
                {
                    GameObject go = new GameObject("Main Camera");
                    go.tag = "MainCamera";
                    found = go.AddComponent<Camera>();
                }
                return found;
            }
        }
    }
}
