// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are built by the host (StubRuntime.SceneBuilder) on the next frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static Scene sActive = new Scene("", -1);
        private static int sNextIndex;

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            StubRuntime.Post(() => Load(sceneName, mode, op));
            return op;
        }

        private static void Load(string sceneName, LoadSceneMode mode, AsyncOperation op)
        {
            if (!op.allowSceneActivation)
            {
                op.mProgress = 0.9f;
                StubRuntime.Post(() => Load(sceneName, mode, op));
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                StubRuntime.DestroySceneObjects();
            }
            // Unity rejects an unknown name at the call, and LoadSceneAsync then returns null.
            // This stub finds it only a frame later, after Single mode has cleared the objects,
            // and op never completes.
            if (StubRuntime.SceneBuilder == null || !StubRuntime.SceneBuilder(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            Scene scene = new Scene(sceneName, sNextIndex++);
            if (mode == LoadSceneMode.Single)
            {
                sActive = scene;
                Time.SceneLoaded();
            }
            op.Complete();
        }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }
}
