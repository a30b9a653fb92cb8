// Stand-in for UnityEngine.ScriptableObject: a data asset created in code.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
