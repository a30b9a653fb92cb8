// Stand-in for UnityEngine.SceneManagement.Scene: a loaded scene's name and index.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; private set; }
        public int buildIndex { get; private set; }
    }
}
