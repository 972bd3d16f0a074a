/*
 * Each time the timer finishes while at least one observable is active, adds one tick and restarts
 * the timer. A Periodic ad shows on every showAt-th tick.
 */
using Acme.Utils;
using UnityEngine;

namespace Acme.Advertise
{
public sealed class AdvertisePeriodOfActive : MonoBehaviour
        {
            [SerializeField]
            private GameObject[] observables;
   
            [SerializeField] public Waitter timer = new Waitter(20f);
   
            [SerializeField]
            private int showAt = 5;
   
            private int count;
   
            private void Update()
            {
                if (observables != null && observables.Length > 0 && timer.Finished())
                {
                    foreach (var observable in observables)
                    {
                        if (observable != null && observable.activeInHierarchy)
                        {
                            count++;
                            if (count % showAt == 0)
                            {
                                StaticAdvertiseManager.Show(AdvertiseKind.Periodic);
                            }
                            timer.Reset();
                            return;
                        }
                    }
                }
            }
        }
}
