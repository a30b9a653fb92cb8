using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Returns the component of type T on the object, adding one when there is none.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject aGameObject) where T : Component
    {
        T lComponent = aGameObject.GetComponent<T>();
        if (lComponent == null)
        {
            lComponent = aGameObject.AddComponent<T>();
        }
        return lComponent;
    }
}
