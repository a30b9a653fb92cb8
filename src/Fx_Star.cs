/// <summary>
/// A star gained by a dish or pet upgrade; it shows when activated and hides after its time.
/// </summary>
public class Fx_Star : Generic_Fx
{
}
