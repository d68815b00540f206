using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace garriTra.Models.Session
{
    /// <summary>
    /// Release notes of one version; the arrays are settable so they can be replaced after reading.
    /// </summary>
    public interface IUpdateDetail
    {
        /// <summary>
        /// Version
        /// </summary>
        string Version { get; }

        /// <summary>
        /// UpdateDateTime
        /// </summary>
        DateTime UpdateDateTime { get; }

        /// <summary>
        /// Enhancements
        /// </summary>
        string[] Enhancements { get; set; }

        /// <summary>
        /// Fixes
        /// </summary>
        string[] Fixes { get; set; }

        /// <summary>
        /// Update level
        /// </summary>
        UpdateLevel UpdateLevel { get; }
    }
}
