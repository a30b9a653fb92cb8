/*
 * Animates the carnival camera from its current view into the chosen restaurant's camera view,
 * then requests the "Focused" state. Each frame, position, rotation and projection are all driven
 * by one curve-shaped progress value.
 */
using UnityEngine;
using Lean.Touch;


public class CameraFocusRestaurant : CameraState
{
    public AnimationCurve _lerpCurve;
   
	private bool mShowShop = false;

	public float _Speed = 1.0f; 
	[Range(0f,1f)]
	public float _ShowShopAt = 1.0f;

	public override void OnEnter()
	{
		base.OnEnter();
		mShowShop = false;
		// CameraUnFocusRestaurant blends back to these two values and finally snaps to them.
		mCarnivalCamera.mPosBackup = mCarnivalCamera.mTransform.position;
		mCarnivalCamera.mRotationBackup = mCarnivalCamera.mTransform.rotation;
	}

    public override void DoUpdate()
	{
        base.DoUpdate();

		// Progress is state time scaled by _Speed, so with _Speed 2 the move ends at 0.5 s. The
		// curve then reshapes that progress.
		float timer = mCarnivalCamera._StateTime * _Speed;
		float time = _lerpCurve.Evaluate (timer);
		// Rotation blends from the current rotation rather than from a backup, so each frame
		// closes part of the remaining gap.
		mCarnivalCamera._camera.transform.rotation = Quaternion.Lerp ( 
			mCarnivalCamera._camera.transform.rotation, 
			mCarnivalCamera.mRestaurantToFocus._RestaurantCamera.transform.rotation,
			time);

		mCarnivalCamera._camera.transform.position = Vector3.Lerp (mCarnivalCamera.mPosBackup, 
																mCarnivalCamera.mRestaurantToFocus._RestaurantCamera.transform.position, 
																time);

		mCarnivalCamera._camera.projectionMatrix = MatrixLerp(mCarnivalCamera.mOrthoMatrix, mCarnivalCamera.mRestaurantToFocus.mPrespectiveMatrix,time);
	

		// With _ShowShopAt 0.5 and _Speed 2, the restaurant is told at 0.25 s. mShowShop keeps
		// this to one request per entry.
		if( timer >= _ShowShopAt && !mShowShop)
		{
			mShowShop = true;
			mCarnivalCamera.mRestaurantToFocus.RequestState ("Focused");
		}

		if (timer >= 1f) {
			timer = 1f;
			mCarnivalCamera._camera.transform.rotation = mCarnivalCamera.mRestaurantToFocus._RestaurantCamera.transform.rotation;
			mCarnivalCamera._camera.transform.position = mCarnivalCamera.mRestaurantToFocus._RestaurantCamera.transform.position;
			mCarnivalCamera._camera.projectionMatrix = mCarnivalCamera.mRestaurantToFocus.mPrespectiveMatrix;
			mCarnivalCamera.RequestState ("Focused");
		}
    }


	public static Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float time)
	{
		Matrix4x4 ret = new Matrix4x4();
		for (int i = 0; i < 16; i++)
			ret[i] = Mathf.Lerp(from[i], to[i], time);


		return ret;
	}
    
}
