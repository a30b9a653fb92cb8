/*
 * Plays the chosen UI sound through SoundManager's SFX pool when a pointer presses this Button,
 * but only while the button is interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


[RequireComponent (typeof(Button))]


public class UISoundHandler : MonoBehaviour, IPointerDownHandler
{
    Button mButton;

    [SerializeField] SoundManager.UISOUND _MainSoundName;

    private void Awake()
    {
        mButton = GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData aEventData)
    {
        // Runs on pointer down rather than on click, so the sound plays even if the press is
        // released outside the button.
        if(mButton.interactable)
        {
            SoundManager.Instance.PlayUISound(_MainSoundName);
        }
    }
}
