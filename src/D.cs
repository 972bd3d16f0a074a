/*
 * Static logging front end. Each call builds a LogPrettifier from its arguments, can wrap the text
 * in Unity rich-text tags, and sends it to Debug.Log, LogWarning or LogError. At least one
 * argument is required, because ToText reads arguments[0] unconditionally.
 */
using System;
using System.Text;
using UnityEngine;

public class D
{
    public static void Log(params object[] aArgs)
    {
        Pretty(aArgs).Log();
    }

    public static void Stub(params object[] aArgs)
    {
        // Chaining wraps from the inside out, giving "<color=green><b>text</b></color>".
        Pretty(aArgs).Bold.Green.Log();
    }

    [Obsolete]
    public static void Bold(params object[] aArgs)
    {
        Pretty(aArgs).Bold.Log();
    }

    public static void Warning(params object[] aArgs)
    {
        Pretty(aArgs).Warning();
    }

    public static void Error(params object[] aArgs)
    {
        Pretty(aArgs).Error();
    }

    /// <summary>
    /// A new instance per call, so wrapping tags never carry over between log lines.
    /// </summary>
    public static LogPrettifier Pretty(params object[] arguments)
    {
        return new LogPrettifier(arguments);
    }

    public class LogPrettifier
    {
        private StringBuilder builder = new StringBuilder();
        
        public LogPrettifier(params object[] arguments)
        {
            builder.Append(ToText(arguments));
        }
        
        public void Log()
        {
            Debug.Log(builder.ToString());
        }
        
        public void Warning()
        {
            Debug.LogWarning(builder.ToString());
        }
        
        public void Error()
        {
            Debug.LogError(builder.ToString());
        }

        public LogPrettifier Bold
        {
            get { return Brackets("<b>", "</b>"); }
        }
        
        public LogPrettifier Italic
        {
            get { return Brackets("<i>", "</i>"); }
        }
        
        public LogPrettifier Size(string size)
        {
            return Brackets("<size=" + size +">", "</size>");
        }
        
        public LogPrettifier Color(string color)
        {
            return Brackets("<color=" + color +">", "</color>");
        }

        public LogPrettifier Red
        {
            get { return Color("red"); }
        }
        
        public LogPrettifier Yellow
        {
            get { return Color("yellow"); }
        }
        
        public LogPrettifier Blue
        {
            get { return Color("blue"); }
        }

        public LogPrettifier Green
        {
            get { return Color("green"); }
        }
        
        /// <summary>
        /// Mutates this builder and returns it. Each call wraps everything added so far, so later
        /// calls form the outer tags.
        /// </summary>
        public LogPrettifier Brackets(string before, string after)
        {
            builder.Insert(0, before).Append(after);
            return this;
        }
        
        public override string ToString()
        {
            return builder.ToString();
        }

        /// <summary>
        /// Formats with string.Format when the first argument is a string whose brace-pair count
        /// equals the number of remaining arguments. For example, ("{0} of {1}", 3, 5) gives "3 of
        /// 5". Otherwise every argument is joined with a trailing space and null becomes "Null ",
        /// so ("hp", 3) gives "hp 3 ".
        /// </summary>
        private string ToText(params object[] arguments)
		{
			string text = null;
			if (arguments[0] is string && CountOfBrackets((string)arguments[0]) == arguments.Length - 1)
			{
				object[] formatArguments = new object[arguments.Length - 1];
				for (int index = 1; index < arguments.Length; index++)
				{
					formatArguments[index - 1] = arguments[index];
				}
				text = string.Format((string)arguments[0], formatArguments);
			}
			if (text == null)
			{
				var builder = new StringBuilder();
				for (int index = 0; index < arguments.Length; index++)
				{
					if (arguments[index] == null)
					{
						builder.Append("Null ");
					}
					else
					{
						builder.Append(arguments[index].ToString());
						builder.Append(" ");
					}
				}
				text = builder.ToString();
			}
			return text;
		}
        
        /// <summary>
        /// Counts each '}' that follows an unconsumed '{'. For example, "{0}{1}" gives 2, while
        /// "{{0}}" gives 1 because the second '}' finds no pending '{'.
        /// </summary>
        private static int CountOfBrackets(string text)
		{
			var result = 0;
			var found = false;
			for (int index = 0; index < text.Length; index++)
			{
				switch (text[index])
				{
					case '{':
						found = true;
						continue;
					case '}':
						break;
					default:
						continue;
				}
				if (found)
				{
					++result;
					found = false;
				}
			}
			return result;
		}
    }
}
