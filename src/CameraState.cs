/*
 * Base for camera states: binds each state to its CarnivalCamera machine and provides a clamped
 * horizontal pan and a matrix blend.
 */
using UnityEngine;

public class CameraState : State
{
    protected CarnivalCamera mCarnivalCamera;


    public override void Awake()
    {
        base.Awake();
        mCarnivalCamera = (CarnivalCamera)mMachine;
        if (mCarnivalCamera == null)
        {
            Debug.LogError(name + " Camera State should be only used with Carnimval Camera State Machine");
            enabled = false;
            return;
        }
    }

    public override void DoLateUpdate()
    {
        base.DoLateUpdate();
        
    }

	/// <summary>
	/// Blends each of the 16 entries on its own. Mathf.Lerp clamps time to 0..1, so progress past
	/// the ends yields the end matrices.
	/// </summary>
	protected static Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float time)
	{
		Matrix4x4 ret = new Matrix4x4();
		for (int i = 0; i < 16; i++)
			ret[i] = Mathf.Lerp(from[i], to[i], time);


		return ret;
	}

	/// <summary>
	/// Always clamps, but returns false when the step reaches a limit. Example: orthographicSize 5
	/// and aspect 2 give halfWidth 10. Limits 0 and 100 then allow 10 to 90. So 85 plus 10 stops at
	/// 90 and returns false, and landing exactly on 90 also returns false.
	/// </summary>
	protected bool PanCamera(float xDelta){

		Vector3 nextPos = mCarnivalCamera.mTransform.position;
		nextPos.x += xDelta;

		float halfWidth = mCarnivalCamera._camera.orthographicSize * mCarnivalCamera._camera.aspect;

		if (nextPos.x < ( mCarnivalCamera._CameraLimitMin.position.x + halfWidth) ||
			nextPos.x >= (mCarnivalCamera._CameraLimitMax.position.x - halfWidth)) {
			
			nextPos.x = Mathf.Clamp (nextPos.x, 
				mCarnivalCamera._CameraLimitMin.position.x + halfWidth, 
				mCarnivalCamera._CameraLimitMax.position.x - halfWidth);
			mCarnivalCamera.mTransform.position = nextPos;
			return false;
		}

		nextPos.x = Mathf.Clamp (nextPos.x,
			mCarnivalCamera._CameraLimitMin.position.x + halfWidth, 
			mCarnivalCamera._CameraLimitMax.position.x - halfWidth); 
		mCarnivalCamera.mTransform.position = nextPos;
		return true;
		
	}


}
