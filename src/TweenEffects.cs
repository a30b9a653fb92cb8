/*
 * Moves a GameObject vertically with LeanTween in two legs, first overshooting below the target
 * and then settling on it, ignoring the time scale. The object and target are kept in fields for
 * the completion callback, so each instance follows only its latest call.
 */
using UnityEngine;

public class TweenEffects
{
	#region Variables
	private GameObject mGameobject;
	private float mTimeToAchieve;
	private float mDestYPos;
	#endregion
	#region Predefined Methods
	public void EaseOutJerkStop (GameObject go, float destYPos, float t)
	{
		mGameobject = go;
		mTimeToAchieve = t;
		mDestYPos = destYPos;
		// Dips 1.2 units below the target, then eases back over 0.4 seconds.
		float aJerkedYPos = destYPos - 1.2f;
		LeanTween.moveY (go, aJerkedYPos, t)
			.setIgnoreTimeScale (true)
			.setOnComplete (OnCompleteEaseOutJerkStop);
	}

	private void OnCompleteEaseOutJerkStop ()
	{
		mTimeToAchieve = 0.4f;
		LeanTween.moveY (mGameobject, mDestYPos, mTimeToAchieve).setEaseOutBack ()
			.setIgnoreTimeScale (true);
	}

	public void SlowEaseOutJerkStop (GameObject go, float destYPos, float t, bool aJerk = false)
	{
		mGameobject = go;
		mTimeToAchieve = t;
		mDestYPos = destYPos;
		// The first leg always lasts 0.9 seconds whatever t is passed. Without aJerk it goes
		// straight to the target, with no second leg.
		t = 0.9f;
		float aJerkedYPos = aJerk ? destYPos - 0.5f : destYPos;
		if (aJerk)
		{
			LeanTween.moveY (go, aJerkedYPos, t)
				.setIgnoreTimeScale (true)
				.setOnComplete (OnCompleteSlowEaseOutJerkStop);
		}
		else
		{
			LeanTween.moveY (go, aJerkedYPos, t)
				.setIgnoreTimeScale (true);
		}
	}

	private void OnCompleteSlowEaseOutJerkStop ()
	{
		mTimeToAchieve = 1.6f;
		LeanTween.moveY (mGameobject, mDestYPos, mTimeToAchieve).setEaseOutExpo ()
			.setIgnoreTimeScale (true);
	}
	#endregion	
}
