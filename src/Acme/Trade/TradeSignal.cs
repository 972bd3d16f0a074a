/*
 * Groups the trade-related Zenject signal types. UpdateCurrency carries an int, the new balance
 * that CurrencyRedraw animates toward; the others carry no payload of their own.
 */
using Zenject;

namespace Acme.Trade
{
    public class TradeSignal
    {
        public class UpdateCurrency : Signal<UpdateCurrency, int>
        {
            
        }

        public class InsufficientFunds : Signal<InsufficientFunds>
        {
        }

        public class FirstRun : Signal<FirstRun>
        {
            
        }
        
        public class EveryRun : Signal<EveryRun>
        {
            
        }
        
        public class PurchaseSuccess : Signal<FirstRun> 
        {
            
        }
        
        public class PurchaseFailed : Signal<FirstRun>
        {
            
        }
    }
}
