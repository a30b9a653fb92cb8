/*
 * Points the object along a 2D direction by rotating it about Z every frame, in edit mode as well.
 */
using UnityEngine;

namespace Lean.Touch
{
	// This script allows you to rotate
	[ExecuteInEditMode]
	public class LeanCanvasArrow : MonoBehaviour
	{
		[Tooltip("The current angle")]
		public float Angle;

		public void RotateToDelta(Vector2 delta)
		{
			// Atan2(x, y) measures the angle from up, so a delta of (1, 0) gives 90, and Update
			// negates that into a clockwise turn.
			Angle = Mathf.Atan2(delta.x, delta.y) * Mathf.Rad2Deg;
		}

		protected virtual void Update()
		{
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, -Angle);
		}
	}
}
