/*
 * Shows a Pause ad when the app resumes from pause, at most once per period seconds of level time,
 * and never while any listed blocking object is active.
 */
using UnityEngine;

namespace Acme.Advertise
{
    public sealed class AdvertiseOnPause : MonoBehaviour
        {
            [SerializeField]
            GameObject[] skipWhenActive;
   
            [SerializeField]
            private float period = 30f;
   
            private float previous;
   
            private void Awake()
            {
                this.previous = Time.timeSinceLevelLoad;
            }
   
            private void OnApplicationPause(bool pauseStatus)
            {
                // Awake sets previous from timeSinceLevelLoad, which can be 0 at the start of a level.
                if (!pauseStatus && Time.timeSinceLevelLoad - previous > period)
                {
                    // A skipped show leaves previous unchanged, so the next resume is checked
                    // again. Example: with period 30 and previous 10, a resume at 45 gives 35 >
                    // 30, so the ad shows and previous becomes 45.
                    if (skipWhenActive != null)
                    {
                        foreach (var gameObject in skipWhenActive)
                        {
                            if (gameObject != null && gameObject.activeInHierarchy) return;
                        }
                    }
                    StaticAdvertiseManager.Show(AdvertiseKind.Pause);
                    this.previous = Time.timeSinceLevelLoad;
                }
            }
        }
}
