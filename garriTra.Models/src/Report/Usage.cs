using System.Collections.Generic;
using System.Runtime.Serialization;

namespace garriTra.Models.Report
{
    /// <summary>
    /// The usage data.
    /// </summary>
    [DataContract]
    public class Usage
    {
        /// <summary>
        /// Gets the module, eg. iShape/iNarrate/PowerTrans/PowerLib.
        /// </summary>
        /// <value>
        /// The module.
        /// </value>
        [DataMember]
        public string Module { get; set; }
        /// <summary>
        /// Gets the name of the function.
        /// </summary>
        /// <value>
        /// The name of the function.
        /// </value>
        [DataMember]
        public string Function { get; set; }
        /// <summary>
        /// Gets the content identifier.
        /// </summary>
        /// <value>
        /// The content identifier.
        /// </value>
        [DataMember]
        public int? ContentId { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="Usage"/> class.
        /// </summary>
        /// <param name="module">The module, eg. iShape/iNarrate/PowerTrans/PowerLib.</param>
        /// <param name="function">The name of the function.</param>
        /// <param name="contentId">The content identifier.</param>
        public Usage(string module, string function, int? contentId = null)
        {
            // ContentId stays null when the usage is not tied to a content item.
            Module = module;
            Function = function;
            ContentId = contentId;
        }
    }
    /// <summary>
    /// The list of usage data.
    /// </summary>
    public class Usages : List<Usage>
    {
    }
}
