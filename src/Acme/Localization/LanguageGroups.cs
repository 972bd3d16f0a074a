/*
 * ScriptableObject asset that picks a display language. It first converts the OS language with
 * Convert, then resolves it against the languages actually available with FindSubstitution.
 * Substitution follows the serialized groups: any language listed in a group's Desire array is
 * replaced by that group's Substitution language. Anything unresolved ends at English.
 */
using System;
using UnityEngine;

namespace Acme.Localization
{
    [CreateAssetMenu(menuName = "Acme/Localization/Groups", fileName = "LanguageGroups")]
    public class LanguageGroups : ScriptableObject
    {
        /// <summary>
        /// Defaults map Ukrainian and Belarusian to Russian, and Danish and Dutch to German; the
        /// asset's serialized data replaces these defaults.
        /// </summary>
        [SerializeField] 
        private LanguageGroup[] groups = 
        {
            new LanguageGroup {Substitution = Language.Russian, Desire = new[] {Language.Ukrainian, Language.Belarusian}},
            new LanguageGroup {Substitution = Language.German, Desire = new[] {Language.Danish, Language.Dutch}},
        };

        /// <summary>
        /// Returns desire unchanged when it is available. Otherwise it follows the substitution
        /// chain one group hop at a time. For example, with Ukrainian desired and available =
        /// {English, Russian}, the first hop gives Russian, which is returned.
        /// </summary>
        public Language FindSubstitution(Language[] availableLanguages, Language desire)
        {
            if (Array.IndexOf(availableLanguages, desire) != -1)
            {
                return desire;
            }
            
            // The chain is capped at ten hops, so groups that point at each other cannot loop
            // forever. An unmapped language hops straight to English and then stays English on
            // every later hop.
            for (var i = 10; i > 0; i--)
            {
                desire = FindSubstitution(desire);
                if (Array.IndexOf(availableLanguages, desire) != -1)
                {
                    return desire;
                }
            }
            // Reached when no hop lands on an available language, including when English itself is
            // not in availableLanguages.
            return Language.English;
        }

        /// <summary>
        /// Scans groups in order and returns the Substitution of the first group whose Desire
        /// contains the language. If no group lists it, English is returned.
        /// </summary>
        public Language FindSubstitution(Language desire)
        {
            for (int index = 0, n = groups.Length; index < n; index++)
            {
                if (Array.IndexOf(groups[index].Desire, desire) != -1)
                {
                    return groups[index].Substitution;
                }
            }
            return Language.English;
        }

        /// <summary>
        /// Maps Unity's SystemLanguage to Language one to one where a matching member exists.
        /// Everything else, including plain Chinese, Unknown and any value not listed, becomes
        /// English.
        /// </summary>
        public static Language Convert(SystemLanguage osLanguage)
        {
            switch (osLanguage)
            {
                case SystemLanguage.Unknown: return Language.English;
                case SystemLanguage.Afrikaans: return Language.English;
                case SystemLanguage.Arabic: return Language.English;
                case SystemLanguage.Basque: return Language.English;
                case SystemLanguage.Belarusian: return Language.Belarusian;
                case SystemLanguage.Bulgarian: return Language.Bulgarian;
                case SystemLanguage.Catalan: return Language.Catalan;
                case SystemLanguage.Chinese: return Language.English;
                case SystemLanguage.Czech: return Language.Czech;
                case SystemLanguage.Danish: return Language.Danish;
                case SystemLanguage.Dutch: return Language.Dutch;
                case SystemLanguage.English: return Language.English;
                case SystemLanguage.Estonian: return Language.Estonian;
                case SystemLanguage.Faroese: return Language.English;
                case SystemLanguage.Finnish: return Language.Finnish;
                case SystemLanguage.French: return Language.French;
                case SystemLanguage.German: return Language.German;
                case SystemLanguage.Greek: return Language.Greek;
                case SystemLanguage.Hebrew: return Language.English;
                case SystemLanguage.Hungarian: return Language.English;
                case SystemLanguage.Icelandic: return Language.English;
                case SystemLanguage.Indonesian: return Language.English;
                case SystemLanguage.Italian: return Language.Italian;
                case SystemLanguage.Japanese: return Language.Japanese;
                case SystemLanguage.Korean: return Language.Korean;
                case SystemLanguage.Latvian: return Language.Latvian;
                case SystemLanguage.Lithuanian: return Language.English;
                case SystemLanguage.Norwegian: return Language.Norwegian;
                case SystemLanguage.Polish: return Language.Polish;
                case SystemLanguage.Portuguese: return Language.Portuguese;
                case SystemLanguage.Romanian: return Language.English;
                case SystemLanguage.Russian: return Language.Russian;
                case SystemLanguage.SerboCroatian: return Language.SerboCroatian;
                case SystemLanguage.Slovak: return Language.Slovak;
                case SystemLanguage.Slovenian: return Language.Slovenian;
                case SystemLanguage.Spanish: return Language.Spanish;
                case SystemLanguage.Swedish: return Language.Swedish;
                case SystemLanguage.Thai: return Language.Thai;
                case SystemLanguage.Turkish: return Language.Turkish;
                case SystemLanguage.Ukrainian: return Language.Ukrainian;
                case SystemLanguage.Vietnamese: return Language.Vietnamese;
                case SystemLanguage.ChineseSimplified: return Language.ChineseSimplified;
                case SystemLanguage.ChineseTraditional: return Language.ChineseTraditional;
                default: return Language.English;
            }
        }
    }
}
