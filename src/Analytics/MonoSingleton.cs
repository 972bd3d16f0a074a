using UnityEngine;

namespace Analytics
{
	/// <summary>
	/// One instance per type, made on first use on its own object that survives scene loads.
	/// </summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
					if (_instance == null)
					{
						var go = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<T>();
					}
				}
				return _instance;
			}
		}
	}
}
