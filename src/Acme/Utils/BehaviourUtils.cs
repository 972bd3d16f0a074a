/*
 * Helpers that ensure a MonoBehaviour of a given type exists. They reuse an instance found in the
 * scene or create a GameObject to hold a new one.
 */
using UnityEngine;

namespace Acme.Utils
{
    public class BehaviourUtils
    {
        /// <summary>
        /// Searches the whole scene, not just under root. Only a newly created object is parented
        /// to root; an existing instance is returned where it is.
        /// </summary>
        public static T InstantiateIfNotExists<T>(Transform root) where T : MonoBehaviour
        {
            var result = GameObject.FindObjectOfType<T>();
            if (result == null)
            {
                var gameObject = new GameObject();
                gameObject.transform.SetParent(root);
                return gameObject.AddComponent<T>();
            }
            return result;
        }
        
        public static T InstantiateIfNotExists<T>(Transform root, string name) where T : MonoBehaviour
        {
            var result = GameObject.FindObjectOfType<T>();
            if (result == null)
            {
                // An empty or null name leaves the default GameObject name.
                var gameObject = string.IsNullOrEmpty(name) ? new GameObject() : new GameObject(name);
                gameObject.transform.SetParent(root);
                return gameObject.AddComponent<T>();
            }
            // An existing instance is renamed too.
            if (!string.IsNullOrEmpty(name))
            {
                result.gameObject.name = name;
            }
            return result;
        }
		
        /// <summary>
        /// Looks up the object by name; if none is found, creates one with that name at the scene
        /// root. The component is then fetched or added on that object.
        /// </summary>
        public static T GetOrAddComponentTo<T>(string rootName) where T : MonoBehaviour
        {
            GameObject rootObject = GameObject.Find(rootName);
            if (rootObject == null)
            {
                rootObject = new GameObject();
                rootObject.name = rootName;
            }
            T result = rootObject.GetComponent<T>();
            if (result == null)
            {
                result = rootObject.AddComponent<T>();
            }
            return result;
        }
    }
}
