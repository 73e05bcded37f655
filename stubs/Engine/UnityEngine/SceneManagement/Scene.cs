// Stand-in for Unity's Scene (skeleton: the core engine work fills it in).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; set; }
        public bool isLoaded { get; set; }
        public int buildIndex { get; set; }
    }
}
