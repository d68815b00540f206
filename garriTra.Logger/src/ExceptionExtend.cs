/*
 * Combines an extra message and an exception into one log string, using the first inner exception
 * when there is one.
 */
using System;

namespace garriTra.Logger
{
    /// <summary>
    /// Exception扩展类
    /// </summary>
    public static class ExceptionExtend
    {
        /// <summary>
        /// 构建Exception信息
        /// </summary>
        /// <param name="e">异常</param>
        /// <param name="message">附加消息</param>
        public static string BuildExceptionInfo(this Exception e, string message)
        {
            // A null exception returns the message unchanged, with no prefix.
            if (e == null)
            {
                return message;
            }
            // Only one level is unwrapped, so when an inner exception exists the outer exception's
            // own text is left out.
            var inner = e.InnerException ?? e;
            return $"ExtraInfo: {message}\r\nException: {inner}";
        }
    }
}
