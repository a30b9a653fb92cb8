/// <summary>
/// Wraps one IAPResponse as the result of a purchase.
/// </summary>
public class PurschaseResult
{
    public IAPResponse IAPResponse { get; set; }
}
