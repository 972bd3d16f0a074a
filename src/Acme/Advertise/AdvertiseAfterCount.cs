/*
 * Counts how many times a watched GameObject becomes active in the hierarchy and shows a Counter
 * ad on every showOnCount-th opening. The ad appears either at that opening or at the closing that
 * follows it. Update polls activeInHierarchy each frame and compares it with the last seen value
 * in state, so only transitions count. The showAt value chooses which of the two transitions may
 * show the ad.
 */
using UnityEngine;

namespace Acme.Advertise
{
public sealed class AdvertiseAfterCount : MonoBehaviour
        {
            [SerializeField] public GameObject observable;
   
            /// <summary>
            /// Example: with showOnCount 5 and AtClosing, openings 1 to 4 show nothing. The 5th
            /// opening sets count to 5, and the closing after it shows the ad, because count stays
            /// 5 until the next opening.
            /// </summary>
            [SerializeField] [Range(3f, 15f)] private int showOnCount = 5;
   
            [SerializeField] private ShowAdAt showAt = ShowAdAt.AtClosing;
   
            /// <summary>
            /// Last seen active flag. It starts false, so an observable that is already active on
            /// the first polled frame counts as an opening.
            /// </summary>
            private bool state;
   
            private int count;
   
            private bool CanShow(ShowAdAt kind)
            {
                return (count % showOnCount == 0) && showAt.Equals(kind);
            }
   
            private void Update()
            {
                if (observable != null)
                {
                    var active = observable.activeInHierarchy;
                    if (state != active)
                    {
                        state = active;
                        if (active)
                        {
                            count++;
                            if (CanShow(ShowAdAt.AtOpening))
                            {
                                StaticAdvertiseManager.Show(AdvertiseKind.Counter);
                            }
                        }
                        else
                        {
                            if (CanShow(ShowAdAt.AtClosing))
                            {
                                StaticAdvertiseManager.Show(AdvertiseKind.Counter);
                            }
                        }
                    }
                }
            }
   
            public enum ShowAdAt
            {
                AtOpening,
                AtClosing,
            }
        }
}
