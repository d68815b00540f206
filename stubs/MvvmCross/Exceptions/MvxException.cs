// Stand-in for MvvmCross: its exception type and the wrap helper.
using System;
using System.Globalization;

namespace MvvmCross.Exceptions
{
    public class MvxException : Exception
    {
        public MvxException()
        {
        }

        public MvxException(string message) : base(message)
        {
        }

        public MvxException(string messageFormat, params object[] messageFormatArguments)
            : base(Format(messageFormat, messageFormatArguments))
        {
        }

        public MvxException(Exception innerException, string messageFormat, params object[] formatArguments)
            : base(Format(messageFormat, formatArguments), innerException)
        {
        }

        /// <summary>
        /// Takes both "{0}" and named "{name}" place holders, filled in order.
        /// </summary>
        internal static string Format(string format, object[] args)
        {
            if (format == null || args == null || args.Length == 0)
                return format;
            var result = new System.Text.StringBuilder();
            var next = 0;
            for (var i = 0; i < format.Length; i++)
            {
                var c = format[i];
                if (c == '{')
                {
                    var end = format.IndexOf('}', i + 1);
                    if (end > i + 1)
                    {
                        var name = format.Substring(i + 1, end - i - 1);
                        // Unlike MvvmCross, which hands the format to string.Format and so throws
                        // FormatException on these, this stub fills each non-numeric placeholder
                        // such as "{name}" with the next argument, counting only such
                        // placeholders, and leaves any placeholder whose index is out of range as
                        // it stands.
                        var index = int.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : next++;
                        result.Append(index >= 0 && index < args.Length ? Convert.ToString(args[index], CultureInfo.InvariantCulture) : "{" + name + "}");
                        i = end;
                        continue;
                    }
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }

    public static class MvxExceptionExtensions
    {
        /// <summary>
        /// A new MvxException with the message made from the format and holding the exception as inner one.
        /// </summary>
        public static Exception MvxWrap(this Exception exception, string messageFormat, params object[] formatArguments)
        {
            return new MvxException(exception, messageFormat, formatArguments);
        }

        /// <summary>
        /// The exception's type, message and stack trace, then those of each inner exception.
        /// </summary>
        public static string ToLongString(this Exception exception)
        {
            if (exception == null)
                return "null exception";
            var text = new System.Text.StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (current != exception)
                    text.AppendLine("InnerException:");
                text.Append(current.GetType().Name).Append(": ").AppendLine(current.Message);
                if (current.StackTrace != null)
                    text.AppendLine(current.StackTrace);
            }
            return text.ToString();
        }
    }
}
