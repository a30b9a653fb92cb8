/*
 * Declares an interface that resolves a parameter name to its string value.
 */
namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }
}
