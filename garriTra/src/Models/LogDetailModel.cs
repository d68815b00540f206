/*
 * Immutable log entry that Json.NET builds through the annotated constructor, turning the level
 * name into an NLog level and flagging whether exception text exists.
 */
using Newtonsoft.Json;
using Nito.AsyncEx;
using System;

namespace garriTra.Models
{
    /// <summary>
    /// garriTra.Models.LogDetailModel
    /// </summary>
    public class LogDetailModel
    {
        #region Properties
        public DateTime Time { get; }
        public NLog.LogLevel Level { get; }

        public string Message { get; }

        public string Exception { get; }

        public bool IsDetailVisible { get; }
        #endregion

        #region Constructor

        [JsonConstructor]
        public LogDetailModel(DateTime time, string level, string message, string exception)
        {
            Time = time;
            // FromString maps a level name such as "Info" to NLog's shared level object; an
            // unknown name throws, failing deserialization.
            Level = NLog.LogLevel.FromString(level);
            Message = message;
            Exception = exception;
            // Whitespace-only exception text counts as none, so " " gives false.
            IsDetailVisible = !string.IsNullOrWhiteSpace(exception);
        }
        #endregion


        #region Override Method

        public override string ToString()
        {
            return $"{Time} {Level} {Message}\n{Exception}";
        }
        #endregion
    }
}
