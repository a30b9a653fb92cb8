using System;

// The server's state of one pet (PET_DATA rows); TYPE is PetType.ToString().ToUpper().
[Serializable]
public class PetDetails
{
    public string TYPE;
    public int PET_XP;
    public int NEXT_XP;
    public int REWARD;
    public int NEXT_REWARD;
    public int SELECTED;
    public int LEVEL;
    public int LOCK;
    public int AVAILABLE;
    public int ACTIVE;
    public int DEACTIVE_TIME;
    public int NEXT_STAR;

    public bool IsUnLock
    {
        get { return LOCK == 0; }
    }

    public bool IsActivate
    {
        get { return ACTIVE == 1; }
    }
}
