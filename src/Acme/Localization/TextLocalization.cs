/*
 * Localizes the text of one object. After injection it subscribes to the language-change signal,
 * and each time the signal fires it sends the text for its Id to a single listener. It
 * unsubscribes when destroyed.
 */
using System;
using UnityEngine;

using Zenject;

namespace Acme.Localization
{
	public sealed class TextLocalization : MonoBehaviour, IDisposable
	{
		[SerializeField]
		private string domain;

		[SerializeField]
		private string key;

		[SerializeField]
		private string id;

		private Action<string> listener;
		private ILocalizationInternal localization;

		[Inject]
		public void Construct(ILocalizationInternal localization)
		{
			this.localization = localization;
			localization.OnLanguageChanged.Listen(OnLanguageChanged);
		}

		private void OnLanguageChanged()
		{
			// Nothing is sent until a listener is set and the Id, domain and key are all
			// non-empty, although the text is looked up by Id alone.
			if (listener != null && IsOk)
				listener(localization.GetById(id));
		}
		
		public bool IsOk 
		{ 
			get 
			{ 
				return !string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(domain) && !string.IsNullOrEmpty(key); 
			} 
		}
		
		public void Dispose()
		{
			localization.OnLanguageChanged.Unlisten(OnLanguageChanged);
		}

		private void OnDestroy()
		{
			Dispose();
		}

		/// <summary>
		/// Replaces any earlier listener. No text is sent until the next language change.
		/// </summary>
		public void Listen(Action<string> listener)
		{
			this.listener = listener;
		}
	}
}
