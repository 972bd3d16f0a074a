/*
 * Declares a Zenject signal type carrying a bool and a long.
 */
using Zenject;

namespace Acme
{
    public class CommonSignal
    {
        public class OnTimeFetched : Signal<OnTimeFetched, bool, long>
        {
            
        }
    }
}
