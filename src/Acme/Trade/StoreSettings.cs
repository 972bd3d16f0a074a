/*
 * Serializable store setting for the starting currency amount, 100 by default.
 */
using System;
using UnityEngine;

namespace Acme.Trade
{
    [Serializable]
    public class StoreSettings
    {
        public int StartCurrency = 100;
    }
}
