using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Ids of the popup prefabs that callers name through an enum; the scene lists the prefabs by id in
/// PopupManager._ListPopupPrefabs.
/// </summary>
public enum PopupUniqueID
{
    PfFTUEPopup
}

/// <summary>
/// Shows popups over every screen. Each ShowPopup makes a new instance of the prefab of that id
/// under this canvas and puts it on top of the stack; Hide closes the top one and destroys it, so
/// a reference kept by a caller compares equal to null once its popup is closed.
/// </summary>
public class PopupManager : MonoBehaviour
{
    public enum PopupType
    {
        PfConnectFBPopup
    }

    [System.Serializable]
    public class PopupPrefab
    {
        public string _Id;
        public GenericPopup _Prefab;
    }

    #region Variables

    static PopupManager sInstance;

    public List<PopupPrefab> _ListPopupPrefabs = new List<PopupPrefab>();
    public float _AnimationTime = 0.15f;

    private List<GenericPopup> mListShownPopups = new List<GenericPopup>();

    #endregion

    public static PopupManager Instance
    {
        get
        {
            return sInstance;
        }
    }

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (sInstance != this)
        {
            Destroy(gameObject);
        }
    }

    #region Show / Hide

    /// <summary>
    /// Results reach aOnResult: 0 from the close button, 1 to 4 from the popup's buttons. With
    /// aAnimate the popup scales in.
    /// </summary>
    public GenericPopup ShowPopup(string aPopupId, string aTitle, string aText, UnityAction<int> aOnResult, bool aAnimate = true)
    {
        GenericPopup lPrefab = GetPrefab(aPopupId);
        if (lPrefab == null)
        {
            Debug.LogError("[Popup] no prefab with id " + aPopupId);
            return null;
        }

        GenericPopup lPopup = Instantiate(lPrefab, transform);
        lPopup.name = aPopupId;
        lPopup.transform.SetAsLastSibling();
        lPopup.gameObject.SetActive(true);
        lPopup.Init(aTitle, aText, aOnResult);
        mListShownPopups.Add(lPopup);

        Debug.Log("[Popup] " + aPopupId + " | " + aTitle + " | " + aText);

        if (aAnimate)
        {
            lPopup.transform.localScale = Vector3.one * 0.5f;
            LeanTween.scale(lPopup.gameObject, Vector3.one, _AnimationTime).setEaseOutBack();
        }
        return lPopup;
    }

    /// <summary>
    /// Closes the popup on top. It stops answering and leaves the stack at once; with aAnimate it
    /// scales out before it is destroyed.
    /// </summary>
    public void Hide(bool aAnimate = true)
    {
        if (mListShownPopups.Count == 0)
        {
            return;
        }

        int lTop = mListShownPopups.Count - 1;
        GenericPopup lPopup = mListShownPopups[lTop];
        mListShownPopups.RemoveAt(lTop);
        Close(lPopup, aAnimate);
    }

    public void HideAll(bool aAnimate = true)
    {
        while (mListShownPopups.Count > 0)
        {
            Hide(aAnimate);
        }
    }

    public bool IsPopup()
    {
        return mListShownPopups.Count > 0;
    }

    #endregion

    #region Internal

    GenericPopup GetPrefab(string aPopupId)
    {
        for (int i = 0; i < _ListPopupPrefabs.Count; i++)
        {
            if (_ListPopupPrefabs[i]._Id == aPopupId)
            {
                return _ListPopupPrefabs[i]._Prefab;
            }
        }
        return null;
    }

    void Close(GenericPopup aPopup, bool aAnimate)
    {
        if (aPopup == null)
        {
            return;
        }

        aPopup.Close();
        if (aAnimate && aPopup.gameObject.activeInHierarchy)
        {
            LeanTween.scale(aPopup.gameObject, Vector3.zero, _AnimationTime);
            Destroy(aPopup.gameObject, _AnimationTime);
        }
        else
        {
            aPopup.gameObject.SetActive(false);
            Destroy(aPopup.gameObject);
        }
    }

    #endregion
}
