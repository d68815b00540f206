/*
 * Combines an exception and a caller's message into one log text, and lets an exception hand
 * itself to Log.Error.
 */
namespace garriTra.Logger
{
    using System;
    using System.Runtime.CompilerServices;

    public static class ExceptionBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string BuildExceptionInfo(this Exception e, string message)
        {
            if (e == null)
            {
                return message;
            }

            // Only one level is unwrapped: for A wrapping B wrapping C, the text is the message
            // followed by B's string form.
            var inner = e.InnerException != null ? e.InnerException : e;

            return string.Format("{0}" + Environment.NewLine + "{1}", message, inner);
        }

        /// <summary>
        /// Logs e with the message through Log.Error.
        /// </summary>
        public static void Error(this Exception e, string message, bool show = false) => Log.Error(e, message, show);
    }
}
