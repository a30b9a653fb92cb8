/*
 * Starting one second after each enable, every seven seconds eases this object's Z rotation toward
 * 3600 degrees over five seconds.
 */
using UnityEngine;

public class DailySpinButtonRotator : MonoBehaviour 
{
	void OnEnable()
	{
		CancelInvoke("RotateButton");
		InvokeRepeating("RotateButton",1f,7f);
	}

	private void RotateButton()
	{
		LeanTween.rotateZ(gameObject,3600f,5f).setEaseOutExpo();
	}
}
