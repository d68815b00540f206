using System.Collections.Generic;

#nullable disable

namespace GoogleAnalytics
{
    /// <summary>
    /// Callers pass hit parameters as name-value pairs; how they are sent is up to implementers.
    /// </summary>
    public interface IServiceManager
    {
        /// <summary>
        /// Dispatches the parameters to Google Analytics.
        /// </summary>
        void EnqueueHit(IDictionary<string, string> @params);
    }
}
