/*
 * Loads the channel from UpdateSettingsHelper when the page initializes and compares it with a
 * fresh read when the page finalizes. Only a changed channel is saved and announced; Channels
 * lists every UpdateChannel member for the picker.
 */
using System;
using System.Threading.Tasks;
using garriTra.Client.About.Helpers;
using garriTra.Client.About.Models;
using garriTra.Themes.Extensions.Models;
using MvvmCross.Plugin.Messenger;

namespace garriTra.Client.About.ViewModels
{
    /// <summary>
    /// 升级设置：the settings page where the update channel is chosen. Leaving the page saves the
    /// channel and, when it changed, tells the About plugin through UpdateChannelMessage.
    /// </summary>
    [MetroSettings(130, "Settings_General")]
    public class UpdateSettingsViewModel : MetroSettingsModel
    {
        private readonly IMvxMessenger messenger;
        private readonly UpdateChannel[] channels;
        private UpdateChannel channel;

        public UpdateSettingsViewModel(IMvxMessenger messenger) : base(true, false)
        {
            this.messenger = messenger;
            // Enum.GetValues yields the members in ascending order of their underlying values, so
            // the picker shows them in declaration order when they are numbered upward.
            this.channels = (UpdateChannel[])Enum.GetValues(typeof(UpdateChannel));
        }

        public UpdateChannel[] Channels => this.channels;

        public UpdateChannel Channel
        {
            get => this.channel;
            set => this.SetProperty(ref this.channel, value);
        }

        public override async Task InitializeViewModel()
        {
            this.Channel = UpdateSettingsHelper.GetUpdateChannel();
            await Task.CompletedTask;
        }

        public override async Task FinalizeViewModel()
        {
            // Comparing with the stored value, not with the one loaded at start, means that
            // switching away and back before leaving writes nothing and publishes no message.
            if (this.Channel == UpdateSettingsHelper.GetUpdateChannel())
            {
                return;
            }

            UpdateSettingsHelper.SaveUpdateChannel(this.Channel);
            // The channel is saved before the message goes out, so a subscriber that reads
            // UpdateSettingsHelper already sees the new channel.
            this.messenger.Publish(this, new UpdateChannelMessage(this, this.Channel));
            await Task.CompletedTask;
        }
    }
}
