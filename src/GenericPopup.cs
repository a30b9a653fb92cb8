using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Base of every popup: a title, a body text, a close button and up to four buttons. The scene
/// wires _ButtonClose to OnButtonTapped(0) and _ButtonList[i] to OnButtonTapped(i + 1), so the
/// result handed to the caller is 0 for close and 1, 2 ... for the buttons.
/// </summary>
public class GenericPopup : MonoBehaviour
{
    public Text _TextTitle;
    public Text _TextBody;
    public Button _ButtonClose;
    public Button[] _ButtonList;

    private UnityAction<int> mOnResult;

    /// <summary>
    /// Called by PopupManager when the popup is shown.
    /// </summary>
    public void Init(string aTitle, string aText, UnityAction<int> aOnResult)
    {
        mOnResult = aOnResult;
        _TextTitle.text = aTitle;
        _TextBody.text = aText == null ? string.Empty : GameUtility.GetEscapeSequenceFormattedText(aText);
    }

    /// <summary>
    /// Called by PopupManager when the popup is closed: later taps are not reported.
    /// </summary>
    public void Close()
    {
        mOnResult = null;
    }

    /// <summary>
    /// Sets the labels of the first four buttons; a null text leaves that button's label as it is.
    /// </summary>
    public void SetButtonText(string aText1, string aText2 = null, string aText3 = null, string aText4 = null)
    {
        string[] lTexts = { aText1, aText2, aText3, aText4 };
        for (int i = 0; i < lTexts.Length && i < _ButtonList.Length; i++)
        {
            if (lTexts[i] == null)
            {
                continue;
            }
            Text lLabel = _ButtonList[i].GetComponentInChildren<Text>();
            if (lLabel != null)
            {
                lLabel.text = lTexts[i];
            }
        }
    }

    public void HideCloseButton()
    {
        _ButtonClose.gameObject.SetActive(false);
    }

    public virtual void OnButtonTapped(int aResult)
    {
        if (mOnResult != null)
        {
            mOnResult(aResult);
        }
    }
}
