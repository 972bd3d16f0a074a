/*
 * Shows the base class's ad when the component is enabled, disabled, or both, as the two flags
 * choose. OnDisable also runs when the object is destroyed or its scene unloads.
 */
using UnityEngine;

namespace Acme.Advertise
{
    public sealed class AdvertiseOnActivate : AdvertiseBehaviour
        {
            [SerializeField]
            private bool onEnable;
   
            [SerializeField]
            private bool onDisable;
   
            void OnEnable()
            {
                if (onEnable)
                {
                    Show();
                }
            }
   
            void OnDisable()
            {
                if (onDisable)
                {
                    Show();
                }
            }
        }
}
