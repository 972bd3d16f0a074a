/*
 * Shows this component's configured ad through the base Show each time the component is enabled.
 */
using UnityEngine;

namespace Acme.Advertise
{
public class AdvertiseAfterLevelWasLoaded : AdvertiseBehaviour
        {
            void OnEnable()
            {
                Debug.Log("AdvertiseAfterLevelWasLoaded is Broken");
                Show();
            }
        }
}
