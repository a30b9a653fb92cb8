// Stand-in for UnityEngine.Component: a part of a GameObject, forwarding the lookups to it.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject == null ? null : mGameObject.transform; }
        }

        public override string name
        {
            get { return mGameObject == null ? base.name : mGameObject.name; }
            set
            {
                if (mGameObject != null)
                {
                    mGameObject.name = value;
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return mGameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return mGameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return mGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return mGameObject.GetComponentInParent<T>();
        }
    }
}
