/*
 * Moves the camera between a fixed list of anchor points. Swipes step the target index, and each
 * frame the camera pans toward that anchor at a capped speed. Tapping a restaurant stores it on
 * the camera and sends both the camera and the restaurant to "Focus".
 */
using UnityEngine;
using Lean.Touch;

public class CameraSwipeMove : CameraState
{
	public bool _IgnoreIsOverGui;
	public Transform[] _AnchorPoints;
	public int _StartPoint;

	/// <summary>Ignore fingers that don't have the right layer mask?</summary>
	public LayerMask _LayerMask = Physics.DefaultRaycastLayers;

	/// <summary>Ignore fingers with StartedOverGui?</summary>
	public bool _IgnoreStartedOverGui = true;
	public float _LeftSwipeAngle = 90.0f;
	public float _RightSwipeAngle = 270.0f;
	public float _AngleThreshold = 90.0f;
	public float _Sensitivity = 1.0f;

	private int mTargetPoint = -1;

	public override void Start(){
		base.Start ();
		// mTargetPoint stays -1 unless _StartPoint is non-negative, and DoUpdate indexes
		// _AnchorPoints with it.
		if (_StartPoint >= 0) {
			mTargetPoint = _StartPoint;
		}
	}
	
	public override void OnEnter()
	{
		base.OnEnter();

		LeanTouch.OnFingerSwipe += FingerSwipe;
		LeanTouch.OnFingerTap += FingerTap;
	}

	public override void OnExit()
	{
		base.OnExit();

		LeanTouch.OnFingerSwipe -= FingerSwipe;
		LeanTouch.OnFingerTap -= FingerTap;
	}

	public override void DoUpdate()
	{
		base.DoUpdate();
		float dx = _AnchorPoints[mTargetPoint].position.x - mCarnivalCamera.mTransform.position.x;
		float deltaX = Time.deltaTime * _Sensitivity;
		// The step is capped at the remaining distance so the camera lands on the anchor. With
		// deltaTime 0.02 and _Sensitivity 10 the step is 0.2, and a gap of -0.15 gives a pan of
		// exactly -0.15.
		if (Mathf.Abs (dx) < deltaX) {
			deltaX = Mathf.Abs (dx);
		}
		
		PanCamera(dx<0f?-1 * deltaX: deltaX);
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
			var ray = mCarnivalCamera._camera.ScreenPointToRay(finger.ScreenPosition);
			var hit = new RaycastHit();
			Debug.DrawRay (ray.origin,ray.direction,Color.cyan,5f);
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity, _LayerMask) == true)
			{
				Restaurant restaurant = hit.collider.GetComponentInParent<Restaurant>();
				if (restaurant != null) {
					// Set before the requests because the focus states read mRestaurantToFocus.
					mCarnivalCamera.mRestaurantToFocus = restaurant;
					mCarnivalCamera.RequestState ("Focus");
					restaurant.RequestState ("Focus");
				}
			}
		}
	}
	private void FingerSwipe(LeanFinger finger)
	{
		// Ignore?
		if (_IgnoreStartedOverGui == true && finger.StartedOverGui == true)
		{
			return;
		}

		// Ignore?
		if (_IgnoreIsOverGui == true && finger.IsOverGui == true)
		{
			return;
		}

		// Get the angle of the swipe
		var angle = Mathf.Atan2(finger.SwipeScreenDelta.x, finger.SwipeScreenDelta.y) * Mathf.Rad2Deg;

		// Get the angle on left and right directions
		var leftDelta = Mathf.DeltaAngle(angle, _LeftSwipeAngle);
		
		
		// Within the left angle threshold?
		if (leftDelta > _AngleThreshold * -0.5f && leftDelta <= _AngleThreshold * 0.5f)
		{
			if (mTargetPoint > 0) {
				mTargetPoint -= 1;
			}
		}
		else
		{
			var rightDelta = Mathf.DeltaAngle(angle, _RightSwipeAngle);
			
			// Within the right angle threshold?
			if (rightDelta > _AngleThreshold * -0.5f && rightDelta <= _AngleThreshold * 0.5f)
			{
				if (mTargetPoint < _AnchorPoints.Length-1) {
					mTargetPoint += 1;
				}
			}
		}
	}
}
