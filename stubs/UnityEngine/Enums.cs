// Stand-in for small UnityEngine enums used by src/ and the other stand-ins.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        HideAndDontSave = 61
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Spanish = 34
    }
}
