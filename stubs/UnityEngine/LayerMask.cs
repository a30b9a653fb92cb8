// Stand-in for UnityEngine.LayerMask: an int mask with implicit conversions.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private int mMask;

        public int value
        {
            get { return mMask; }
            set { mMask = value; }
        }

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

        public static int NameToLayer(string layerName)
        {
            return layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0)
                {
                    mask |= 1 << l;
                }
            }
            return mask;
        }
    }
}
