/// <summary>
/// Build dust over a dish while its upgrade is sent; it plays until the caller hides it.
/// </summary>
public class Fx_DishUpgrade : Generic_Fx
{
    protected override bool IsTimed()
    {
        return false;
    }
}
