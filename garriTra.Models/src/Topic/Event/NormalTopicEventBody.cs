namespace garriTra.Models.Topic.Event
{
    /// <summary>
    /// Topic中的event
    /// </summary>
    public class NormalTopicEventBody
    {
        /// <summary>
        /// 事件处理
        /// </summary>
        public virtual BodyEvent Event { get; set; }
    }
}
