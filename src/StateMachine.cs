using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one State at a time out of the states that register by name (State.Awake). A requested
/// state takes over at the start of the next Update: the old state's OnExit, then the new one's
/// OnEnter, and _StateTime counts the seconds since. The current state gets DoUpdate and
/// DoLateUpdate.
/// </summary>
public class StateMachine : MonoBehaviour
{
    /// <summary>
    /// The state entered first; the first registered state when empty.
    /// </summary>
    public string _InitialState;

    [HideInInspector]
    public float _StateTime;

    private Dictionary<string, State> mStates = new Dictionary<string, State>();
    private string mFirstStateName;
    private State mRequestedState;

    public State CurrentState { get; private set; }

    public Transform mTransform
    {
        get { return transform; }
    }

    public virtual void Start()
    {
        if (CurrentState == null && mRequestedState == null)
        {
            RequestState(string.IsNullOrEmpty(_InitialState) ? mFirstStateName : _InitialState);
        }
    }

    public bool Register(State aState)
    {
        if (mStates.ContainsKey(aState.StateName))
        {
            return false;
        }
        mStates.Add(aState.StateName, aState);
        if (mFirstStateName == null)
        {
            mFirstStateName = aState.StateName;
        }
        return true;
    }

    public void RequestState(string aStateName)
    {
        State lState;
        if (aStateName == null || !mStates.TryGetValue(aStateName, out lState))
        {
            Debug.LogError(name + " has no state named " + aStateName);
            return;
        }
        mRequestedState = lState;
    }

    public virtual void Update()
    {
        if (mRequestedState != null)
        {
            State lNext = mRequestedState;
            mRequestedState = null;
            if (CurrentState != null)
            {
                CurrentState.OnExit();
            }
            CurrentState = lNext;
            _StateTime = 0f;
            CurrentState.OnEnter();
        }
        else
        {
            _StateTime += Time.deltaTime;
        }

        if (CurrentState != null)
        {
            CurrentState.DoUpdate();
        }
    }

    public virtual void LateUpdate()
    {
        if (CurrentState != null)
        {
            CurrentState.DoLateUpdate();
        }
    }
}
