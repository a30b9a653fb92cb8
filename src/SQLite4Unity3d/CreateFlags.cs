using System;

namespace SQLite4Unity3d
{
    [Flags]
    public enum CreateFlags
    {
        None = 0,
        ImplicitPK   = 1,
        ImplicitIndex = 2,
        AllImplicit  = 3, // do both above

        AutoIncPK    = 4  // force PK field to be auto inc
    }
}
