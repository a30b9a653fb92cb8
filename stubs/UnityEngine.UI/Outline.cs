// Stand-in for Unity's UI Outline effect: a Shadow drawn on four sides.
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
