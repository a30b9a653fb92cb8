using UnityEngine;

/// <summary>
/// The build's server space (QA, DEV, ... LIVE) and whether it is a preview build, as chosen by
/// the BuildSpaceModifier remote value. LIVE until the remote config sets it.
/// </summary>
public class BuildMeta
{
    public enum BuildType
    {
        QA,
        DEV,
        DEG,
        LIVE,
        STORE_Android,
        STORE_iOS,
    }

    static BuildMeta sInstance;

    public static BuildMeta instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new BuildMeta();
            }
            return sInstance;
        }
    }

    private BuildType mBuildType = BuildType.LIVE;
    private bool mIsPreview;

    public void SetBuildType(BuildType aBuildType, bool aIsPreview)
    {
        mBuildType = aBuildType;
        mIsPreview = aIsPreview;
        Debug.Log("BuildMeta : " + mBuildType + (mIsPreview ? " (preview)" : string.Empty));
    }

    public BuildType GetBuildType()
    {
        return mBuildType;
    }
}
