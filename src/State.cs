/*
 * Base component for one named state in a StateMachine. On Awake it finds the machine on its own
 * object or a parent and registers itself. OnEnter and OnExit log when _Debug is set and raise
 * UnityEvents wired in the inspector, while subclasses override the empty hooks.
 */
using UnityEngine;
using UnityEngine.Events;

public class State : MonoBehaviour
{
    [SerializeField]
    protected bool _Debug;
    [SerializeField]
    protected string _StateName;
    [SerializeField]
    protected string _ExitTo;
    [SerializeField]
    protected UnityEvent _OnEnter;
    [SerializeField]
    protected UnityEvent _OnExit;

    protected StateMachine mMachine;

    /// <summary>
    /// Names the target state by its StateName string.
    /// </summary>
    public string ExitTo { get { return _ExitTo; } }
    public string StateName { get { return _StateName; } }

    public virtual void Start() { }

    /// <summary>
    /// An empty name or a missing machine disables the component before registration. A rejected
    /// registration only logs and leaves the component enabled.
    /// </summary>
    public virtual void Awake()
    {
        mMachine = GetComponent<StateMachine>();

        if (_StateName == string.Empty)
        {
            Debug.LogError(name + " state name is not set.");
            enabled = false;
            return;
        }

        if (mMachine == null)
        {
            mMachine = GetComponentInParent<StateMachine>();
            if (mMachine == null)
            {
                Debug.LogError(name + " state could not find state machine to attach to.");
                enabled = false;
                return;
            }
        }

        if (!mMachine.Register(this))
        {
            Debug.LogError(name + " state could not be registered.");
            return;
        }
    }

    public virtual void Update() { }

    public virtual void FixedUpdate() { }

    public virtual void LateUpdate() { }

    /// <summary>
    /// Overrides should call base so the debug log and the inspector event still run.
    /// </summary>
    public virtual void OnEnter()
    {
        if (_Debug == true)
        {
            Debug.Log(StateName + " OnEnter Called.");
        }
        _OnEnter.Invoke();
    }

    public virtual void DoUpdate() { }

    public virtual void DoFixedUpdate() { }

    public virtual void DoLateUpdate() { }

    public virtual void OnExit()
    {
        if (_Debug == true)
        {
            Debug.Log(StateName + " OnExit Called.");
        }
        _OnExit.Invoke();
    }
}
