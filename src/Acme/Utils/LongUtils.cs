/*
 * Long min and max, StringBuilder helpers that pad to two digits, and a countdown formatter built
 * on them.
 */
using System.Text;

namespace Acme.Utils
{
    public static class LongUtils
    {
        public static long Max(long a, long b)
        {
            return a <= b ? b : a;
        }
        
        public static long Min(long a, long b)
        {
            return a >= b ? b : a;
        }
        
        /// <summary>
        /// Adds one leading zero below 10: 7 appends "07", and 12 appends "12".
        /// </summary>
        public static StringBuilder Zero(this StringBuilder builder, long value)
        {
            if (value < 10)
            {
                builder.Append("0");
            }
            builder.Append(value);
            return builder;
        }
        
        public static StringBuilder Zero(this StringBuilder builder, int value)
        {
            if (value < 10)
            {
                builder.Append("0");
            }
            builder.Append(value);
            return builder;
        }
        
        /// <summary>
        /// Splits seconds into h:mm:ss, mm:ss, or a bare seconds form. For example, 3725 gives
        /// "01:02:05", 125 gives "02:05", and 45 gives "45s"; zero or negative input returns null.
        /// </summary>
        public static string FormatTime(long time)
        {
            if (time > 0)
            {
                StringBuilder result = new StringBuilder();
                int hours = (int) (time / 3600);
                int minutes = (int) (time % 3600 / 60);
                int seconds = (int) (time % 60);

                if (hours > 0)
                {
                    return result.Zero(hours).Append(":").Zero(minutes).Append(":").Zero(seconds).ToString();
                }
                if (minutes > 0)
                {
                    return result.Zero(minutes).Append(":").Zero(seconds).ToString();
                }
                return result.Append(seconds).Append("s").ToString();
            }
            return null;
        }
    }
}
