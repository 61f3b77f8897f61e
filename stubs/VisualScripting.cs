// Stand-in for Unity Visual Scripting's AddComponent extension.
using UnityEngine;

namespace Unity.VisualScripting
{
    public static class ComponentHolderProtocol
    {
        public static T AddComponent<T>(this Component component) where T : Component, new() =>
            component.gameObject.AddComponent<T>();
    }
}
