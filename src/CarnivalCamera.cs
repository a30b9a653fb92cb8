/*
 * State machine holding the data its camera states share: camera, pan limits, pan target,
 * restaurant to focus and saved pose.
 */
using UnityEngine;

public class CarnivalCamera : StateMachine
{
    public Camera _camera;
	public Transform _CameraLimitMin;
	public Transform _CameraLimitMax;

	[HideInInspector]
	public Transform mTargetForStates;
	[HideInInspector]
	public Restaurant mRestaurantToFocus;
	[HideInInspector]
    public Vector3 mPosBackup;
	[HideInInspector]
    public Quaternion mRotationBackup;

    public Matrix4x4 mOrthoMatrix { get; private set; }

    public override void Start()
    {
        base.Start();
        // Built once at Start: size 5 and aspect 1.6 give x from -8 to 8 and y from -5 to 5.
        mOrthoMatrix = Matrix4x4.Ortho(
           -_camera.orthographicSize * _camera.aspect,
           _camera.orthographicSize * _camera.aspect,
           -_camera.orthographicSize,
           _camera.orthographicSize,
           _camera.nearClipPlane,
           _camera.farClipPlane);
    }
}
