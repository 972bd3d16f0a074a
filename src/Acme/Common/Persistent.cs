/*
 * Keeps the first instance alive across scene loads, and any later copy destroys its own
 * GameObject. The static helpers get, add or remove components on that surviving object, so they
 * need an Awake to have run first.
 */
using UnityEngine;

namespace Acme.Common
{
	public class Persistent : MonoBehaviour
	{
		private static Persistent instance;

		private void Awake()
		{
			if (instance != null)
			{
				DestroyImmediate(gameObject);
				return;
			}

			DontDestroyOnLoad(this);
			instance = this;
		}

		public static T Get<T>() where T : Component
		{
			return instance.gameObject.GetComponent<T>();
		}

		public static T Add<T>() where T : Component
		{
			return instance.gameObject.AddComponent<T>();
		}

		public static void Remove<T>() where T : Component
		{
			T component = instance.GetComponent<T>();
			if (component != null)
				DestroyImmediate(component);
		}
	}
}
