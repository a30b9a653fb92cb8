/*
 * Waits in the focused restaurant view for a tap on the collider named "Quit", then sends both the
 * camera and the restaurant to "Unfocus". The tap handler is attached on enter and detached on
 * exit, so taps count only while this state is active.
 */
using UnityEngine;
using Lean.Touch;

public class CameraFocusedRestaurant : CameraState
{

	/// <summary>Ignore fingers with IsOverGui?</summary>
	public bool _IgnoreIsOverGui;

	/// <summary>Ignore fingers that don't have the right layer mask?</summary>
	public LayerMask _LayerMask = Physics.DefaultRaycastLayers;

	/// <summary>Ignore fingers with StartedOverGui?</summary>
	public bool _IgnoreStartedOverGui = true;

	

	public override void OnEnter()
	{
		base.OnEnter();
		
		LeanTouch.OnFingerTap += FingerTap;
	}

	public override void OnExit()
	{
		base.OnExit();
		
		LeanTouch.OnFingerTap -= FingerTap;
	}

	private void FingerTap(LeanFinger finger)
	{
		// Ignore?
		if ((_IgnoreStartedOverGui == true && finger.StartedOverGui == true) || (_IgnoreIsOverGui == true && finger.IsOverGui == true))
		{
			return;
		}

		if (mCarnivalCamera._camera != null)
		{
			// The ray is cast from the restaurant's camera, whose pose and projection the focus
			// state copied onto the main camera.
			var ray = mCarnivalCamera.mRestaurantToFocus._RestaurantCamera.ScreenPointToRay(finger.ScreenPosition);
			var hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity, _LayerMask) == true)
			{
				if (hit.collider.name == "Quit") {
					mCarnivalCamera.RequestState ("Unfocus");
					mCarnivalCamera.mRestaurantToFocus.RequestState ("Unfocus");
				}

			}
		}
	}
	

}
