/*
 * Turns a quit request, received through the shared event manager under EVENT, into a two-step
 * exit: the first request shows a Quit ad and the next one quits. Users with no-ads quit at once,
 * and if the ad cannot be shown the app quits immediately.
 */
using UnityEngine;
using Zenject;

namespace Acme.Advertise
{
[System.Obsolete]
public sealed class AdvertiseQuit : MonoBehaviour
        {
            public const string EVENT = "AdvertiseQuit:Announce";
   
            /// <summary>
            /// Set after the first request, so a later request quits instead of showing another ad.
            /// </summary>
            private bool exitRequest;
   
            /// <summary>
            /// Unscaled time of the last accepted Exit. It starts at 0, so requests in the first
            /// 0.75 seconds after startup are ignored.
            /// </summary>
            private float previous;
   
            [Inject]
            private INoAdsStatus noAdsStatus;
   
            [SerializeField]
            private bool useListener = true;
   
            private void Start()
            {
                this.AddListener();
                Debug.LogError("NOT IMPLEMENTED");
            }
   
            void OnSceneWasLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
            {
                this.AddListener();
            }
   
            void OnEnable()
            {
                this.AddListener();
            }
   
            private void AddListener()
            {
                if (useListener)
                {
                    Torrotro.Coloring.Common.EventManager.AddListener(EVENT, Exit);
                }
            }
   
            void OnDisable()
            {
                if (useListener)
                {
                    try
                    {
                        Torrotro.Coloring.Common.EventManager.RemoveListener(EVENT, Exit);
                    }
                    catch (System.Exception e)
                    {
                        e = null;
                    }
                }
            }
   
            public void Exit()
            {
                // Requests less than 0.75 s apart are dropped, so a double tap at 10.0 and 10.3
                // counts once. realtimeSinceStartup keeps counting while the time scale is 0.
                if (Time.realtimeSinceStartup - previous < 0.75f) return;
                previous = Time.realtimeSinceStartup;
                if (noAdsStatus.HasNoAds || exitRequest)
                {
                    Application.Quit();
                }
                else
                {
                    exitRequest = true;
                    var success = StaticAdvertiseManager.Show(AdvertiseKind.Quit);
                    if (!success)
                    {
                        Application.Quit();
                    }
                }
            }
        }
}
