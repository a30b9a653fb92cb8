// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                if (mGameObject != null && mGameObject.activeInHierarchy && mAwoken && !mDestroyed)
                {
                    if (value)
                    {
                        Lifecycle.Call(this, "OnEnable");
                        Lifecycle.QueueStart(this);
                    }
                    else
                    {
                        Lifecycle.Call(this, "OnDisable");
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy && !mDestroyed; }
        }

        internal bool mAwoken;
        internal bool mStarted;
    }
}
