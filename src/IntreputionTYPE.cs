// What was in flight when the connection dropped.
public enum IntreputionTYPE
{
    NONE,
    SPIN,
    ATTACK_SPIN,
    RAID_SPIN,
    DISH_UPGRADE
}
