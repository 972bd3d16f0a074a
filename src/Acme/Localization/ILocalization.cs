using System;

namespace Acme.Localization
{
	/// <summary>
	/// Text lookup by "Domain.Key", and listeners for language changes.
	/// </summary>
	public interface ILocalization
	{
		string Get(string domainKey);

		void Listen(Action listener);
		void Unlisten(Action listener);
	}
}
