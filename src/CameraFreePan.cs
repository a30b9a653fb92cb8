using UnityEngine;
using Lean.Touch;

/// <summary>
/// Drag panning along x; after 4 seconds in this state it jumps to TakeMeTo with the test target.
/// </summary>
public class CameraFreePan : CameraState
{
	/// <summary>Ignore fingers with IsOverGui?</summary>
	[Tooltip("Ignore fingers with IsOverGui?")]
	public bool _IgnoreIsOverGui;

	/// <summary>Ignore fingers if the finger count doesn't match? (0 = any)</summary>
	[Tooltip("Ignore fingers if the finger count doesn't match? (0 = any)")]
	public int _RequiredFingerCount;

	/// <summary>Ignore fingers with StartedOverGui?</summary>
	[Tooltip("Ignore fingers with StartedOverGui?")]
	public bool _IgnoreStartedOverGui = true;

	/// <summary>The sensitivity of the movement, use -1 to invert</summary>
	[Tooltip("The sensitivity of the movement, use -1 to invert")]
	public float _Sensitivity = 1.0f;

	public LeanScreenDepth _ScreenDepth;
	public Transform test;

	public override void DoUpdate()
	{
        base.DoUpdate();

		if (mCarnivalCamera._StateTime > 4.0f) {
			// A null test makes TakeMeTo log an error and leave at once.
			mCarnivalCamera.mTargetForStates = test;
			mCarnivalCamera.RequestState ("TakeMeTo");
		}
	}

    public override void DoLateUpdate()
    {
        base.DoLateUpdate();

        // Get the fingers we want to use
        var fingers = LeanTouch.GetFingers(_IgnoreStartedOverGui, _IgnoreIsOverGui, _RequiredFingerCount);

        // Calculate the screenDelta value based on these fingers
        var oldScreenCenter = LeanGesture.GetLastScreenCenter(fingers);
        var newScreenCenter = LeanGesture.GetScreenCenter(fingers);
		// Converts the finger centre's screen movement into a world delta at the configured depth;
		// only x is used.
		var worldPositionDelta = _ScreenDepth.ConvertDelta(oldScreenCenter, newScreenCenter, mCarnivalCamera._camera, gameObject);

		PanCamera(worldPositionDelta.x * _Sensitivity);
    }

}
