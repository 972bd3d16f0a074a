/*
 * Counts loads of the scene named targetScene in the static Count, which every instance shares,
 * and copies the total into the serialized count for inspection. The handler is subscribed in
 * Start and removed in OnDestroy, so a component counts loads only while it exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Acme.Advertise
{
public class AdvertiseOnSceneLoad : MonoBehaviour
        {
            [SerializeField] private string targetScene = string.Empty;
   
            [SerializeField] private int count;
   
            public static int Count;
   
            private void Start()
            {
                SceneManager.sceneLoaded += this.OnSceneWasLoaded;
            }
   
            private void OnDestroy()
            {
                SceneManager.sceneLoaded -= this.OnSceneWasLoaded;
            }
   
            private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
            {
                if (scene.name == targetScene)
                {
                    Count++;
                    count = Count;
                }
            }
        }
}
