/*
 * Shows one ad of the configured kind pauseBeforeShow seconds after the component starts, then
 * removes the component, so each component shows its ad once.
 */
using System.Collections;
using UnityEngine;

namespace Acme.Advertise
{
    public sealed class AdvertiseAfterPeriod : MonoBehaviour
        {
            [SerializeField]
            private AdvertiseKind advertiseKind;
   
            [SerializeField]
            private float pauseBeforeShow = 1f;
   
            private void Start()
            {
                StartCoroutine(Wait());
            }
   
            private IEnumerator Wait()
            {
                yield return new WaitForSeconds(pauseBeforeShow);
                StaticAdvertiseManager.Show(advertiseKind);
                // Removes only this component, not its GameObject.
                DestroyImmediate(this);
            }
        }
}
