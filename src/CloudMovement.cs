using UnityEngine;

/// <summary>
/// This class will move cloud 
/// Attach it to any gameobject for animation
/// </summary>
public class CloudMovement : MonoBehaviour
{
    private float mSpeed = 1f;
    [SerializeField]
    private float mPosToMove = 10f;
    [SerializeField]
    private float mSpeedMin = 20f;
    [SerializeField]
    private float mSpeedMax = 30f;

    [SerializeField]
    private float mDelayMin = 0.5f;

    [SerializeField]
    private float mDelayMax = 2f;

    // Use this for initialization
    void Start()
    {
        // Each cloud picks its own duration, so clouds drift out of step with one another.
        mSpeed = Random.Range(mSpeedMin, mSpeedMax);
        // The duration is in seconds, so a larger "speed" value makes the cloud slower; the random
        // delay staggers the starts.
        LeanTween.moveLocalX(this.gameObject, mPosToMove, mSpeed).setLoopType(LeanTweenType.linear).delay = Random.Range(mDelayMin, mDelayMax);
    }

}
