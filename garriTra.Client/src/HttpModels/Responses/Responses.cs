/*
 * Concrete response types, each pairing the shared envelope of ServerTime, Errno and Error with
 * one payload model. Every class only overrides Response to fix its type, so callers read the
 * status fields the same way everywhere and get a typed payload.
 */
using garriTra.Models.Content;
using garriTra.Models.Device;
using garriTra.Models.Session;
using garriTra.Models.Updates;
using garriTra.Models.Upload;
using garriTra.Models.User;

namespace garriTra.Client.HttpModels.Responses
{
    /// <summary>
    /// Bulletin models are written in full because the imported Content namespace has types of the
    /// same names, such as ItemsResponseModel.
    /// </summary>
    public class BulletinItemsResponse : NormalHttpRespone<garriTra.Models.Bulletin.ItemsResponseModel>
    {
        /// <summary>
        /// Items
        /// </summary>
        public override garriTra.Models.Bulletin.ItemsResponseModel Response { get; set; }
    }
    public class BulletinTagsResponse : NormalHttpRespone<garriTra.Models.Bulletin.TagsResponseModel>
    {
        /// <summary>
        /// Tags
        /// </summary>
        public override garriTra.Models.Bulletin.TagsResponseModel Response { get; set; }
    }
  public class ContentCountResponse : NormalHttpRespone<ContentCountModel>
    {
        /// <summary>
        /// Count
        /// </summary>
        public override ContentCountModel Response { get; set; }
    }
    public class ContentItemsResponse : NormalHttpRespone<garriTra.Models.Content.ItemsResponseModel>
    {
        /// <summary>
        /// Items
        /// </summary>
        public override garriTra.Models.Content.ItemsResponseModel Response { get; set; }
    }
    /// <summary>
    /// The payload is typed as object for replies that have no fixed model; Errno and Error still
    /// carry the outcome.
    /// </summary>
    public class NullResponse : NormalHttpRespone<object>
    {
        public override object Response { get; set; }
    }
    public class PingResponse : NormalHttpRespone<PingModel>
    {
        public override PingModel Response { get; set; }
    }
    /// <summary>
    /// Qualified to keep Tag.TagsResponseModel apart from Bulletin.TagsResponseModel.
    /// </summary>
    public class TagsResponse : NormalHttpRespone<garriTra.Models.Tag.TagsResponseModel>
    {
        /// <summary>
        /// Tags
        /// </summary>
        public override garriTra.Models.Tag.TagsResponseModel Response { get; set; }
    }
    public class TopicResponse : NormalHttpRespone<TopicModel>
    {
        public override TopicModel Response { get; set; }
    }
    public class UpdateResponse : NormalHttpRespone<UpdateModel>
    {
        public override UpdateModel Response { get; set; }
    }
    /// <summary>
    /// 客户端设备状态返回
    /// </summary>
    public sealed class DeviceResponse : NormalHttpRespone<DeviceResponseModel>
    {
        /// <summary>
        /// The respone
        /// </summary>
        public override DeviceResponseModel Response { get; set; }
    }
    public class OauthCodeResponse : NormalHttpRespone<UserStatusModel>
    {
        public override UserStatusModel Response { get; set; }
    }
    /// <summary>
    /// Like NullResponse, the payload is an untyped object, but this is kept as a separate type.
    /// </summary>
    public class HeartbeatResponse : NormalHttpRespone<object>
    {
        public override object Response { get; set; }
    }
    public class SessionResponse : NormalHttpRespone<SessionModel>
    {
        public override SessionModel Response { get; set; }
    }
    /// <summary>
    /// UploadLimitResponse and UploadPackResponse share the envelope but carry distinct models,
    /// UploadLimitResponseModel and UploadResponseModel.
    /// </summary>
    public class UploadLimitResponse : NormalHttpRespone<UploadLimitResponseModel>
    {
        public override UploadLimitResponseModel Response { get; set; }
    }

    public class UploadPackResponse : NormalHttpRespone<UploadResponseModel>
    {
        public override UploadResponseModel Response { get; set; }
    }
    public class ContentValidResponse : NormalHttpRespone<ContentValidModel>
    {
        public override ContentValidModel Response { get; set; }
    }
}
