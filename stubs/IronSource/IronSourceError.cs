// Stand-in for the IronSource SDK's error: a code and a description.
public class IronSourceError
{
    private readonly int mCode;
    private readonly string mDescription;

    public IronSourceError(int errorCode, string errorDescription)
    {
        mCode = errorCode;
        mDescription = errorDescription;
    }

    public int getCode()
    {
        return mCode;
    }

    public string getDescription()
    {
        return mDescription;
    }
}
