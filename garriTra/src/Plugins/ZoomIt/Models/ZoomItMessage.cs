/*
 * Messenger message that carries its sender and a Ready flag; the ZoomIt dialog's finish command
 * publishes it with Ready false.
 */
using MvvmCross.Plugin.Messenger;

namespace garriTra.Plugins.ZoomIt.Models
{
    public class ZoomItMessage : MvxMessage
    {
        public ZoomItMessage(object sender, bool ready) : base(sender)
        {
            Ready = ready;
        }

        private bool _ready;

        public bool Ready
        {
            get => _ready;
            set => _ready = value;
        }
    }
}
