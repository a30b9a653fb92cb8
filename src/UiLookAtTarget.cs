using UnityEngine;

/// <summary>
/// Turns this object about the vertical axis only to face _LookAt.
/// </summary>
public class UiLookAtTarget : MonoBehaviour {
	public Transform _LookAt;
	private Transform mTransform;
	// Use this for initialization
	void Start () {
		mTransform = transform;
		if (_LookAt == null) {
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 toRotate = _LookAt.position - mTransform.position;
		// Zeroing y keeps the object upright instead of tilting toward the target.
		toRotate.y = 0f;
		mTransform.rotation = Quaternion.LookRotation (toRotate);
	}
}
