namespace Acme.Common
{
	public interface ITimestampParser
	{
		long Timestamp { get; }

		/// <summary>
		/// True when the text held a time.
		/// </summary>
		bool Parse(string text);
	}
}
