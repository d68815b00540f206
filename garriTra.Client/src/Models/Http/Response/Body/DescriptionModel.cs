/*
 * Holds a single description string returned in a response body, set once by its constructor.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// 描述模型
    /// </summary>
    public class DescriptionModel
    {
        public DescriptionModel(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
