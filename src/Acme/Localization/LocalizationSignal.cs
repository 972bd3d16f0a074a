using UnityEngine;
using Zenject;

namespace Acme.Localization
{
    /// <summary>
    /// Raised with no payload when the active language changes.
    /// </summary>
    public class LocalizationSignal
    {
        public class OnLanguageChanged : Signal<OnLanguageChanged> {}
        
    }
}
