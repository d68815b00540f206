/*
 * Flags that choose which event id parts to capture; they combine bitwise.
 */
using System;

namespace NLog.Extensions.Logging
{
    [Flags]
    public enum EventIdCaptureType
    {
        None = 0x000,
        EventId = 0x001,
        EventName = 0x002,
        EventIdStruct = 0x004,
        EventId_Id = 0x008,
        EventId_Name = 0x010,
        /// <summary>
        /// 4 | 8 | 16 gives 28, which is 0x01C.
        /// </summary>
        Legacy = EventIdStruct | EventId_Id | EventId_Name
    }
}
