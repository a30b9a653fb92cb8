// Stand-in for UnityEngine.LayerMask: an int mask with implicit conversions.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private int mMask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.mMask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m = new LayerMask();
            m.mMask = intVal;
            return m;
        }
    }
}
