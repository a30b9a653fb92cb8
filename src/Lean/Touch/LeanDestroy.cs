/*
 * Counts Seconds down by each frame's time and destroys the GameObject once the value reaches zero
 * or below.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Lean.Touch
{
	// This script allows you to automatically destroy this GameObject after a while
	public class LeanDestroy : MonoBehaviour
	{
		[Tooltip("The amount of seconds remaining before this GameObject gets destroyed")]
		public float Seconds = 1.0f;

		protected virtual void Update()
		{
			// A starting value of zero or less destroys the object on its first Update; DestroyNow
			// can also be called directly.
			Seconds -= Time.deltaTime;

			if (Seconds <= 0.0f)
			{
				DestroyNow();
			}
		}

		public void DestroyNow()
		{
			Destroy(gameObject);
		}
	}
}
