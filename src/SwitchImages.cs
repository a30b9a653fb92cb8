/*
 * Shows the background sprites in order, one every _ChangeDuration seconds, and activates the
 * loading bar logo at each change. With _Loop the index wraps and the cycle never ends. Without
 * it, LoadingFinished fires one interval after the last sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;

public class SwitchImages : MonoBehaviour
{
	int index = 0;
	public Image _BGImage;
	public Sprite[] _BgSprites;
	public int _ChangeDuration;
	public bool _Loop;

	public GameObject loadingBarLogo;

	public static UnityEngine.Events.UnityAction LoadingFinished = null;
	IEnumerator Start()
	{
		if (_BgSprites.Length < 1)
			yield break;

		

			int imageCount = _BgSprites.Length;

			while (index < imageCount)
			{	
				// The wait comes first, so the first sprite appears only after one interval.
				yield return new WaitForSeconds(_ChangeDuration);
				_BGImage.sprite = _BgSprites[index];	
				loadingBarLogo.SetActive(true);		
				index++;
				if (index == imageCount && _Loop)
				{
					index = 0;
				}
			}
		
		

		if (_Loop == false)
		{
				yield return new WaitForSeconds(_ChangeDuration);
				if (LoadingFinished != null)
				{
					LoadingFinished();
				}
		}
	}
}
