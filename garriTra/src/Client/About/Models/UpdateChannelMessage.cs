using MvvmCross.Plugin.Messenger;

namespace garriTra.Client.About.Models
{
    /// <summary>
    /// Published when the user saves another update channel; Channel is the new one.
    /// </summary>
    public class UpdateChannelMessage : MvxMessage
    {
        public UpdateChannelMessage(object sender, UpdateChannel channel) : base(sender)
        {
            Channel = channel;
        }

        public UpdateChannel Channel { get; }
    }
}
