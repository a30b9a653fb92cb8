/// <summary>
/// Holds a purchase's success flag and an untyped error object.
/// </summary>
public class IAPResponse
{
    public bool IsSuccess { get; set; }
    public object Error { get; set; }
}
