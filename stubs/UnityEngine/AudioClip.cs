// Stand-in for UnityEngine.AudioClip: a named clip with a length; no samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; } = 1f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return c;
        }
    }
}
