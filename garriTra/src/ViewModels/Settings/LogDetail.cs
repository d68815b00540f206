/*
 * Immutable record holding one log entry's time, level, message and exception text.
 */
using System;

namespace garriTra.ViewModels.Settings;

public record LogDetail(DateTime Time, string Level, string Message, string Exception);
