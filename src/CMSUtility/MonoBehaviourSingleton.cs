using UnityEngine;

namespace CMSUtility
{
    /// <summary>
    /// One instance per type: the first one in the scene, or a new persistent object made on first
    /// use when the scene has none.
    /// </summary>
    public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T sInstance;

        public static T Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = FindObjectOfType<T>();
                    if (sInstance == null)
                    {
                        GameObject lObject = new GameObject(typeof(T).Name);
                        sInstance = lObject.AddComponent<T>();
                        DontDestroyOnLoad(lObject);
                    }
                }
                return sInstance;
            }
        }
    }
}
