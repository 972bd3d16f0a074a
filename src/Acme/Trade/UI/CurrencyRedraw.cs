/*
 * Animates a currency label toward each new value announced by UpdateCurrency. Zenject injects the
 * label and the signal through Construct, and Initialize and Dispose subscribe and unsubscribe.
 * Each update starts a DOTween float from the last drawn value.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Acme.Trade.UI
{
    public class CurrencyRedraw : MonoBehaviour, IInitializable, IDisposable
    {
        /// <summary>
        /// Last value drawn, so a new tween starts where the previous one stopped, even
        /// mid-animation.
        /// </summary>
        private float balance;
        private ILabel label;
        private TradeSignal.UpdateCurrency currencyUpdate;
        private Tween tween;

        [SerializeField] 
        private string format = "{0}";
        
        [SerializeField]
        private float perSecond = 2500;
        
        [Inject]
        public void Construct(ILabel label, TradeSignal.UpdateCurrency currencyUpdate)
        {
            this.label = label;
            this.currencyUpdate = currencyUpdate;
        }
        
        public void Initialize()
        {
            currencyUpdate.Listen(Refresh);
        }

        public void Dispose()
        {
            currencyUpdate.Unlisten(Refresh);
        }
    
        private void Refresh(int value)
        {
            // The duration grows with the change: going from 0 to 5000 at 2500 per second takes
            // 0.5 + 2 = 2.5 seconds. A tween still running is killed, so only the newest one draws.
            if (tween != null) tween.Kill();
            tween = DOVirtual.Float(balance, value, 0.5f + Mathf.Abs(balance - value) / perSecond, Redraw).SetEase(Ease.OutSine);
        }
        
        /// <summary>
        /// Floors before formatting but stores the unfloored value, so the next tween continues
        /// smoothly.
        /// </summary>
        public void Redraw(float value)
        {
            label.Text = string.Format(format, Mathf.FloorToInt(value));
            balance = value;
        }
    }
}
