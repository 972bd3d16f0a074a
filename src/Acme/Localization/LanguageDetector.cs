/*
 * Chooses the active language at start-up. It uses the int saved under SAVED_LANGUAGE if there is
 * one; otherwise it maps the system language through the language groups onto one of the available
 * languages. Setting CurrentLanguage fires the change signal. Previous and Next step through the
 * available languages and wrap around at either end.
 */
using System;
using UnityEngine;

using Acme.Cloud.DataService;

using Zenject;

namespace Acme.Localization
{
	public class LanguageDetector : ILocalizationLanguage, IInitializable
	{
		private const string SAVED_LANGUAGE = "AcmeLanguage.Selected";
		
		private Language currentLanguage;
		private readonly LocalizationSignal.OnLanguageChanged onLanguageChanged;
		
		private readonly LocalizationData localizationData;
		private readonly IDataService dataService;
		private readonly LanguageGroups groups;

		[Inject]
		public LanguageDetector(LocalizationData data, IDataService dataService, LanguageGroups groups, LocalizationSignal.OnLanguageChanged onLanguageChanged)
		{
			localizationData = data;
			this.onLanguageChanged = onLanguageChanged;
			this.dataService = dataService;
			this.groups = groups;
		}

		public Language CurrentLanguage
		{
			get 
			{ 
				return currentLanguage; 
			}
			set 
			{ 
				currentLanguage = value;
				onLanguageChanged.Fire();
			}
		}

		public Language[] AvailableLanguages
		{
			get { return localizationData.Languages; }
		}
		
		public void Initialize()
		{
			// -1 marks that no language was saved. Any other value is cast straight to the
			// Language enum.
			int savedLanguage = dataService.GetInt(SAVED_LANGUAGE, -1);
			if (savedLanguage == -1)
			{
				Language current = LanguageGroups.Convert(Application.systemLanguage);
				CurrentLanguage = groups.FindSubstitution(AvailableLanguages, current);
			}
			else
			{
				CurrentLanguage = (Language)savedLanguage;
			}
		}

		public void PreviousLanguage()
		{
			// With three languages and the current one at index 0, this gives -1, which wraps to
			// 2. If the current language is missing from the list, IndexOf returns -1, giving -2
			// and then 1.
			int index = Array.IndexOf(AvailableLanguages, CurrentLanguage) - 1;
			if (index < 0)
				index += AvailableLanguages.Length;
			CurrentLanguage = AvailableLanguages[index];
			onLanguageChanged.Fire();
		}

		public void NextLanguage()
		{
			int index = Array.IndexOf(AvailableLanguages, CurrentLanguage) + 1;
			// With three languages and the current one at index 2, 3 % 3 selects index 0. A
			// current language missing from the list gives index 0.
			CurrentLanguage = AvailableLanguages[index % AvailableLanguages.Length];
			onLanguageChanged.Fire();
		}
	}
}
