/*
 * Names the checkpoints for file downloads: game launch and pet screen.
 */
namespace CMSUtility
{
    public enum FileDownloadCheckPoint
    {
        eGameLaunchCheckPoint = 0,
        ePetScreenCheckPoint = 1
    }
}
