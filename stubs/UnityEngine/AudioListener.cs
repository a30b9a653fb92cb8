// Stand-in for UnityEngine.AudioListener: the global volume and pause flags; hears nothing.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
    }
}
