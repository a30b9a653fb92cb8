/*
 * Fills one row of a gift list from the friend data and gift state passed in. SetDP writes the
 * name and assigns the picture through a callback, either after a resource lookup or after
 * converting the string itself. SetInfo independently sets the message, button label and whether
 * the button can be pressed, from the gift type and a status code. Both write only to the Text,
 * Button and Image references set on the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftItems:MonoBehaviour
{
    public Text _Name,_Message, _ButtonText;
    public Button _Button;
    public Image _DP;
    public void SetDP(string aDP,string aName)
    {
        _Name.text = aName;
        // The match is case-sensitive on just these two spellings, so "ProfileImage3" goes to the
        // resource lookup while "IMAGE" or any other string is handed to the converter as image
        // data.
        if (aDP.Contains("Image")|| aDP.Contains("image")) {
            // The coroutine runs on this row, so destroying or deactivating the row before loading
            // ends stops it and the sprite is never applied.
            StartCoroutine(ResourceManager.Instance.GetSprite("botprofileimages", aDP, (Sprite sp) =>
            {
                _DP.sprite = sp;
            }));
        }
        else
        {
            // The same string that failed the name check is passed unchanged, and the sprite is
            // set only when the converter invokes the callback.
            ImageConverter.GetTextureFromByteArray(aDP, (Sprite sp) =>
            {
                _DP.sprite = sp;
            });
        }
    }
    public void SetInfo(Gift_Type aGT, int aStatus)
    {
        // Status -1 and 0 both show a send offer, but -1 disables the button; 1 offers collection;
        // 2 keeps the send message and labels the button "Gift Back". Any other status leaves the
        // row's texts and button state as they were.
        switch (aGT)
        {
            case Gift_Type.SPIN:
                if (aStatus == -1)
                {
                    _Message.text = "Send 1 free Spin";
                    _ButtonText.text = "SEND";
                    _Button.interactable = false;
                }
                else if (aStatus == 0)
                {
                    _Message.text = "Send 1 free Spin";
                    _ButtonText.text = "SEND";
                    _Button.interactable = true;
                }
                else if (aStatus == 1)
                {
                    _Message.text = "Collect 1 free Spin";
                    _ButtonText.text = "COLLECT";
                    _Button.interactable = true;
                }
                else if(aStatus == 2)
                {
                    _Message.text = "Send 1 free Spin";
                    _ButtonText.text = "Gift Back";
                    _Button.interactable = true;
                }
                break;
            case Gift_Type.COIN:
                if (aStatus == -1)
                {
                    _Message.text = "Send free Coins";
                    _ButtonText.text = "SEND";
                    _Button.interactable = false;
                }
                else if (aStatus == 0)
                {
                    _Message.text = "Send free Coins";
                    _ButtonText.text = "SEND";
                    _Button.interactable = true;
                }
                else if (aStatus == 1)
                {
                    _Message.text = "Collect free Coins";
                    _ButtonText.text = "COLLECT";
                    _Button.interactable = true;
                }
                else if (aStatus == 2)
                {
                    _Message.text = "Send free Coins";
                    _ButtonText.text = "Gift Back";
                    _Button.interactable = true;
                }
                break;
            // A CARD gift changes nothing on the row.
            case Gift_Type.CARD:
                break;
        }
    }
}
