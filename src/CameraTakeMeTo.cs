/*
 * Pans the camera to the x position of mTargetForStates, then returns to _ExitTo. Callers such as
 * CameraFreePan set that target before requesting this state. OnEnter rejects a missing target or
 * one outside the camera limits.
 */
using UnityEngine;
using Lean.Touch;

public class CameraTakeMeTo : CameraState
{
	public float _Sensitivity = 1.0f;

	public override void OnEnter()
	{
        base.OnEnter();
		if (mCarnivalCamera.mTargetForStates == null) {
			Debug.LogError (name + " state needs mTargetsForStates to be set before requesting "+StateName);
			mCarnivalCamera.RequestState (_ExitTo);
			return;
		}
		if (mCarnivalCamera.mTargetForStates.position.x < mCarnivalCamera._CameraLimitMin.position.x ||
			mCarnivalCamera.mTargetForStates.position.x > mCarnivalCamera._CameraLimitMax.position.x) {
			Debug.LogError (name + " target is beyond limits of the camera. "+mCarnivalCamera.mTargetForStates.name);
			mCarnivalCamera.RequestState (_ExitTo);
			return;
		}
    }

    public override void DoUpdate()
	{
        base.DoUpdate();
		Vector3 endPos = mCarnivalCamera.mTargetForStates.position;

		float dx = endPos.x - mCarnivalCamera.mTransform.position.x;
		float deltaX = Time.deltaTime * _Sensitivity;
		// On the final step the target is cleared and exit is requested, but the clipped pan below
		// still runs this frame.
		if (deltaX >= Mathf.Abs(dx))
		{
			mCarnivalCamera.mTargetForStates = null;
			deltaX = Mathf.Abs(dx);
			mCarnivalCamera.RequestState (_ExitTo);
		}
		// A false result means the pan hit a limit, so the move also ends there.
		if (!PanCamera (dx<0f?-1 * deltaX: deltaX)) {
			mCarnivalCamera.mTargetForStates = null;
			mCarnivalCamera.RequestState (_ExitTo);
		}
    }
	


    public override void OnExit()
	{
        base.OnExit();
    }
    

}
