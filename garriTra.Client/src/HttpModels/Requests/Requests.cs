/*
 * Concrete request types, each fixing the payload type of NormalHttpRequest so that its inherited
 * ToString yields JSON of the form {"request":{...}} with camel-cased property names.
 */
using garriTra.Models.Content;
using garriTra.Models.Report;

namespace garriTra.Client.HttpModels.Requests
{
    /// <summary>
    /// Written in full because the imported Content namespace also defines a SearchRequestModel.
    /// </summary>
    public class BulletinSearchRequest : NormalHttpRequest<garriTra.Models.Bulletin.SearchRequestModel>
    {
        /// <summary>
        /// The Request
        /// </summary>
        public override garriTra.Models.Bulletin.SearchRequestModel Request { get; set; }
    }
    public class ContentStateRequest : NormalHttpRequest<StateRequestModel>
    {
        /// <summary>
        /// StateRequestModel
        /// </summary>
        public override StateRequestModel Request { get; set; }
    }
    public class ContentSearchRequest : NormalHttpRequest<garriTra.Models.Content.SearchRequestModel>
    {
        public override garriTra.Models.Content.SearchRequestModel Request { get; set; }
    }

    /// <summary>
    /// Nothing here assigns Request, so unless a caller sets it, ToString gives {"request":null}.
    /// </summary>
    public class NullRequest : NormalHttpRequest<object>
    {
        public override object Request { get; set; }
    }
    public class ReportUsageRequest : NormalHttpRequest<Usages>
    {
        /// <summary>
        /// 用量统计
        /// </summary>
        public override Usages Request { get; set; }
    }
}
