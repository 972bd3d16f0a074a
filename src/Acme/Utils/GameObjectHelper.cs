/*
 * Extension that parents child under parent. It resets the child's local position, rotation and
 * scale, and copies the parent's layer to the child object only.
 */
using UnityEngine;

namespace Acme.Utils
{
    public static class GameObjectHelper
    {
        public static void Add(this GameObject parent, GameObject child)
        {
            var transform = child.transform;
            transform.parent = parent.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            child.layer = parent.layer;
        }
    }
}
