/// <summary>
/// Pet kinds used by PetInfo rows; PetDetails.TYPE holds the upper-cased name, e.g. Attack becomes
/// "ATTACK".
/// </summary>
public enum PetType
{
    None,
    Attack,
    Raid,
    Shield
}
