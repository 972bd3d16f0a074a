/*
 * Base component that shows its serialized ad kind on request. It routes to the static manager's
 * Paid path when paid is set and to its Show path otherwise, and it discards the manager's result.
 */
using UnityEngine;

namespace Acme.Advertise
{
public class AdvertiseBehaviour : MonoBehaviour
        {
            [SerializeField]
            private AdvertiseKind advertiseKind;
   
            [SerializeField]
            private bool paid;
   
            public void Show()
            {
                if (paid)
                {
                    StaticAdvertiseManager.Paid(advertiseKind);
                }
                else
                {
                    StaticAdvertiseManager.Show(advertiseKind);
                }
            }
        }
}
