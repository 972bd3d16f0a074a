/*
 * Gives static access to an AdvertiseController: the injected constructor stores the controller in
 * a static field, and Show, Paid and Preload forward to it. Instance is set only there, so these
 * calls need a constructed instance first, and each later construction replaces the stored
 * controller.
 */
using UnityEngine;
using Zenject;
using System;

namespace Acme.Advertise
{
[System.Obsolete]
public class StaticAdvertiseManager
        {
            private static AdvertiseController Instance;
   
            [Inject]
            public StaticAdvertiseManager(AdvertiseController controller)
            {
                Instance = controller;
                Debug.Log("ADManger IN");
            }
   
            public static bool Show(AdvertiseKind kind)
            {
                return Instance.Show(kind);
            }
   
            public static bool Paid(AdvertiseKind kind)
            {
                return Instance.Paid(kind);
            }
   
            public static bool Preload(AdvertiseKind kind)
            {
                return Instance.Preload(kind);
            }
        }
}
