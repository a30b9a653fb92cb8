using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's scenes by name. A launch scene object, kept across scene loads; made on first
/// use otherwise.
/// </summary>
public class SceneMainController : MonoBehaviour
{
    #region SINGLETON
    static SceneMainController sInstance;

    public static SceneMainController pInstance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<SceneMainController>();
                if (sInstance == null)
                {
                    GameObject lObject = new GameObject("SceneMainController");
                    sInstance = lObject.AddComponent<SceneMainController>();
                }
            }
            return sInstance;
        }
    }
    #endregion

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// aIsAsync loads the scene over the next frames instead of at once.
    /// </summary>
    public void SwitchScene(string aSceneName, bool aIsAsync, LoadSceneMode aMode)
    {
        Debug.Log("SwitchScene : " + aSceneName + " (" + aMode + ")");
        if (aIsAsync)
        {
            SceneManager.LoadSceneAsync(aSceneName, aMode);
        }
        else
        {
            SceneManager.LoadScene(aSceneName, aMode);
        }
    }
}
