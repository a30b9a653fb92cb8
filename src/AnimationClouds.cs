/*
 * Slides two UI door panels in from off-screen, holds them shut, then slides them back out and
 * switches everything off. Enabling the object parks each door 650 units beyond centre plus half
 * its width, shows it, and tweens both 650 units inward over _TimeForAnimation. When the right
 * door's tween completes, CloseAnimation starts. It waits one second, tweens both doors back out,
 * re-parks and hides them, and finally disables this object. Disabling runs OnDisable, which hides
 * the doors again, so each later enable replays the whole cycle.
 */
using UnityEngine;
using System.Collections;

public class AnimationClouds : MonoBehaviour
{
	public GameObject leftDoor;
	public GameObject rightDoor;
	[HideInInspector]
	public float _TimeForAnimation = 0.35f;
	float mMoveToB1;
	float mMoveToB2;
	float mMoveFromB1;
	float mMoveFromB2;

	float distanceTotravel;

	const float defaultScreenWidth = 1300;
	public static UnityEngine.Events.UnityAction _OnDoorClosed = null;

	void Awake()
	{
		// Equals the 650 parking offset, so a door 400 wide moves from x -850 to -200 and back.
		distanceTotravel = 650;
	}

	void OnEnable()
	{
		// Parking must happen before OpenAnimation, because the tween targets are computed from
		// the current anchored x.
		leftDoor.GetComponent<RectTransform>().anchoredPosition = new Vector2(-650 - (leftDoor.GetComponent<RectTransform>().rect.width / 2),
		                                                                      leftDoor.GetComponent<RectTransform>().anchoredPosition.y);
		rightDoor.GetComponent<RectTransform>().anchoredPosition = new Vector2(650 + (rightDoor.GetComponent<RectTransform>().rect.width / 2),
		                                                                       rightDoor.GetComponent<RectTransform>().anchoredPosition.y);

		leftDoor.SetActive(true);
		rightDoor.SetActive(true);

		OpenAnimation();
	}

	void OnDisable()
	{
		leftDoor.SetActive(false);
		rightDoor.SetActive(false);
	}

	void OpenAnimation()
	{
		float leftPos = leftDoor.GetComponent<RectTransform>().anchoredPosition.x + distanceTotravel;
		LeanTween.moveX(leftDoor.GetComponent<RectTransform>(), leftPos, _TimeForAnimation).setOnComplete(() => {
			});

		float rightPos = rightDoor.GetComponent<RectTransform>().anchoredPosition.x - distanceTotravel;
		// Only the right door's completion chains the close; both tweens share one duration, so
		// the left door has arrived by then as well.
		LeanTween.moveX(rightDoor.GetComponent<RectTransform>(), rightPos, _TimeForAnimation).setOnComplete(() => {
			StartCoroutine(CloseAnimation());
			});
	}

	IEnumerator CloseAnimation()
	{
		// How long the doors stay closed before opening out again.
		yield return new WaitForSeconds(1f);
		float leftPos = leftDoor.GetComponent<RectTransform>().anchoredPosition.x - distanceTotravel;
		LeanTween.moveX(leftDoor.GetComponent<RectTransform>(), leftPos, _TimeForAnimation).setOnComplete(() => {
			// Snapping to the exact parked position after the outward tween means the next enable
			// starts from the same place.
			leftDoor.GetComponent<RectTransform>().anchoredPosition = new Vector2(-650 - (leftDoor.GetComponent<RectTransform>().rect.width / 2),
			                                                                      leftDoor.GetComponent<RectTransform>().anchoredPosition.y);
			leftDoor.SetActive(false);
			});

		float rightPos = rightDoor.GetComponent<RectTransform>().anchoredPosition.x + distanceTotravel;
		LeanTween.moveX(rightDoor.GetComponent<RectTransform>(), rightPos, _TimeForAnimation).setOnComplete(() => {
			rightDoor.GetComponent<RectTransform>().anchoredPosition = new Vector2(650 + (rightDoor.GetComponent<RectTransform>().rect.width / 2),
			                                                                       rightDoor.GetComponent<RectTransform>().anchoredPosition.y);
			rightDoor.SetActive(false);
			// Runs after the right door finishes, which fires OnDisable and ends the cycle.
			gameObject.SetActive(false);
			});
		yield return null;
	}
}
