// Stand-in for MvvmCross (Messenger plugin): the messenger interface as this tree calls it.
using System;

namespace MvvmCross.Plugin.Messenger
{
    public enum ThreadOption
    {
        PublisherThread,
        BackgroundThread,
        UiThread
    }

    public interface IMvxMessenger
    {
        /// <summary>
        /// Returns void here, unlike MvvmCross, whose Subscribe returns an MvxSubscriptionToken.
        /// </summary>
        void Subscribe<TMessage>(object recipient, Action<TMessage> action, ThreadOption threadOption = ThreadOption.PublisherThread, string tag = null)
            where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(object recipient, Action<TMessage> action = null)
            where TMessage : MvxMessage;

        void Publish<TMessage>(object sender, TMessage message, string tag = null) where TMessage : MvxMessage;
    }
}
