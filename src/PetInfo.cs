using System;

// One row of PetInfo.json; the texts are I2 term keys.
[Serializable]
public struct PetInfo
{
    public PetType _Type;
    public string _Name;
    public string _PetRewardInfo;
    public string _PetLevelPercentInfo;
    public string _PeTNextLevelPercentInfo;
}
