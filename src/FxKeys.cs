// Names of the effects that FxManager hands out.
public enum FxKeys
{
    FxCoin,
    FxCard,
    FxAttack,
    FxRaid,
    FxSheild,
    FxEnergySlot
}
