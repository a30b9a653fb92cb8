/*
 * Screens form a tree: a parent UIScreen keeps its child screens in _Screens and, when
 * _RememberHistory is set, a stack of the ids it has shown. ShowScreen on the parent activates the
 * child whose Id matches and hides the others. A child's CloseScreen, or OnBack when
 * _CloseScreenOnBack is set, hides that child, pops the parent's history and reactivates the
 * screen the new top names through DisplayLastOpenedScreen. mCurrActiveId keeps repeated
 * ShowScreen calls for the same id from stacking duplicate history entries.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIScreen : MonoBehaviour
{
    #region Variable...

    public bool _IsParent;
    public bool _IsChild;
    public bool _ActiveOnAwake;
    public bool _RememberHistory;
    public bool _CloseScreenOnBack;
    public UIScreen _Parent;
    public GameObject _UiCanvasObject;
    public string Id = string.Empty;

    public List<UIScreen> _Screens = new List<UIScreen>();

    public Stack<string> _History = new Stack<string>();

    /// <summary>
    /// Id of the child last shown by ShowScreen or restored from history. It is empty when nothing
    /// is recorded, so the next ShowScreen counts as a change.
    /// </summary>
    protected string mCurrActiveId = string.Empty;

    #endregion

    #region Setup...

    public void Init(string aId, bool aIsParent, bool aIsChild, UIScreen aParent = null)
    {
        this.Id = aId;
        this._IsParent = aIsParent;
        this._IsChild = aIsChild;
        this._Parent = aParent;
    }

    #endregion



    #region Unity Callbacks...

    protected virtual void Awake()
    {
        // Screens start hidden unless flagged. The subclasses register with their parent before
        // calling this, so a screen is listed even when it starts hidden.
        if (!_ActiveOnAwake)
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void Update()
    {
    }

    #endregion

    #region Public Methods...

    public void AddScreen(UIScreen screen)
    {
        _Screens.Add(screen);
    }

    public void RemoveScreen(UIScreen screen)
    {
        if (_Screens.Contains(screen))
        {
            _Screens.Remove(screen);
        }
    }

    public virtual void CloseScreen()
    {
        if (_Parent == null)
            return;

        string currScreenId = Id;
        int count = _Parent._Screens.Count;
        for (int i = 0; i < count; i++)
        {
            // Children are matched by Id rather than by reference, so every child sharing this Id
            // is hidden and history is popped once for each match.
            if (string.CompareOrdinal(_Parent._Screens[i].Id, currScreenId) == 0)
            {
                _Parent._Screens[i].gameObject.SetActive(false);
                if (_Parent._RememberHistory && _Parent._History.Count > 0)
                {
                    // Example: history [A, B] while B shows; closing B hides it, pops to [A] and
                    // reactivates A.
                    _Parent._History.Pop();
                    DisplayLastOpenedScreen();
                }
            }
        }
    }

    public virtual void ShowScreen(string id)
    {
        int count = _Screens.Count;
        for (int i = 0; i < count; i++)
        {
            if (string.CompareOrdinal(_Screens[i].Id, id) == 0)
            {
                // Only a change of active id pushes history, so showing B twice leaves [A, B]
                // rather than [A, B, B].
                if (string.CompareOrdinal(mCurrActiveId, id) != 0)
                {
                    mCurrActiveId = id;
                    if (_RememberHistory)
                    {
                        _History.Push(id);
                    }
                }
                _Screens[i].gameObject.SetActive(true);
            }
            else if (_Screens[i] != this)
            {
                // A parent that lists itself among its children is skipped here, so it does not
                // hide itself.
                _Screens[i].gameObject.SetActive(false);
            }
        }
    }

    public void DisplayLastOpenedScreen()
    {
        int count = _Parent._Screens.Count;
        for (int i = 0; i < count; i++)
        {
            if (_Parent._History.Count > 0 &&
                string.CompareOrdinal(_Parent._Screens[i].Id, _Parent._History.Peek()) == 0)
            {
                _Parent._Screens[i].gameObject.SetActive(true);
                _Parent.mCurrActiveId = _Parent._Screens[i].Id;
            }
        }
        // Once history is empty, clearing the current id lets the next ShowScreen of any id be
        // pushed again, including the last one.
        if (_Parent._History.Count <= 0)
        {
            _Parent.mCurrActiveId = string.Empty;
        }
    }


    #endregion

    #region Button Callbacks..

    public virtual void OnBack()
    {
        if (_Parent == null)
            return;

        if (_CloseScreenOnBack)
        {
            CloseScreen();
        }
    }

    #endregion

    #region Private Methods...

    private bool IsPopup()
    {
        if (PopupManager.Instance != null)
        {
            if (PopupManager.Instance.IsPopup())
            {
                return true;
            }
        }

        return false;
    }

    #endregion
}
