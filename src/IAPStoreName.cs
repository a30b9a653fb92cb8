/// <summary>
/// Store names as Unity IAP writes them in a receipt's Store field.
/// </summary>
public enum IAPStoreName
{
    GooglePlay,
    AppleAppStore
}
