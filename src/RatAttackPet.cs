using UnityEngine;

/// <summary>
/// Has no behaviour, because both Unity message methods are empty.
/// </summary>
public class RatAttackPet : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
