/*
 * Reverses the focus animation. It blends from the restaurant camera's pose and perspective matrix
 * back to the backups saved on focus and the orthographic matrix. It then sends the camera to
 * _ExitTo and the restaurant to its current state's ExitTo.
 */
using UnityEngine;
using Lean.Touch;


public class CameraUnFocusRestaurant : CameraState
{
    public AnimationCurve _lerpCurve;

	public float _Speed = 1.0f; 

	public override void DoUpdate()
	{
        base.DoUpdate();

		float timer = mCarnivalCamera._StateTime * _Speed;
        float time = _lerpCurve.Evaluate(timer);
        mCarnivalCamera._camera.transform.rotation = Quaternion.Lerp(
            mCarnivalCamera.mRestaurantToFocus._RestaurantCamera.transform.rotation,
            mCarnivalCamera.mRotationBackup,
            time);

		mCarnivalCamera._camera.transform.position = Vector3.Lerp (mCarnivalCamera.mRestaurantToFocus._RestaurantCamera.transform.position, 
			mCarnivalCamera.mPosBackup, time);
		mCarnivalCamera._camera.projectionMatrix = MatrixLerp(mCarnivalCamera.mRestaurantToFocus.mPrespectiveMatrix, mCarnivalCamera.mOrthoMatrix,time);

		// Snapping to the stored values ends exactly on the pose saved before focusing, whatever
		// the curve's final value.
		if (timer >= 1f) {
			timer = 1f;
            mCarnivalCamera._camera.transform.rotation = mCarnivalCamera.mRotationBackup;
            mCarnivalCamera._camera.transform.position = mCarnivalCamera.mPosBackup;
            mCarnivalCamera._camera.projectionMatrix = mCarnivalCamera.mOrthoMatrix;

            mCarnivalCamera.RequestState(_ExitTo);
			mCarnivalCamera.mRestaurantToFocus.RequestState (mCarnivalCamera.mRestaurantToFocus.CurrentState.ExitTo);
		}
    }

    

    

}
