/*
 * Parses the whole text as a long. On failure it stores -1 and returns false, so Timestamp always
 * matches the last call.
 */
namespace Acme.Common
{
	public class LongTimeParser : ITimestampParser 
	{
		public long Timestamp { get; private set; }

		public bool Parse(string timestamp)
		{
			long value;
			if (long.TryParse(timestamp, out value))
			{
				Timestamp = value;
				return true;
			}

			Timestamp = -1;
			return false;
		}
	}
}
