// Stand-in for MvvmCross (Messenger plugin): delivers each published message to the subscriptions of
// its type (and base types) whose tag matches, on the thread each subscription asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Base;

namespace MvvmCross.Plugin.Messenger
{
    public class MvxMessengerHub : IMvxMessenger
    {
        private sealed class Subscription
        {
            public Type MessageType;
            public object Recipient;
            public Delegate Action;
            public Action<object> Invoke;
            public ThreadOption ThreadOption;
            public string Tag;
        }

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public void Subscribe<TMessage>(object recipient, Action<TMessage> action, ThreadOption threadOption = ThreadOption.PublisherThread, string tag = null)
            where TMessage : MvxMessage
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            lock (_subscriptions)
            {
                // The action is held strongly until Unsubscribe removes it, and nothing is
                // returned, whereas MvvmCross returns an MvxSubscriptionToken, holds the action
                // weakly by default and ends the subscription once that token is disposed or
                // collected.
                _subscriptions.Add(new Subscription
                {
                    MessageType = typeof(TMessage),
                    Recipient = recipient,
                    Action = action,
                    Invoke = m => action((TMessage)m),
                    ThreadOption = threadOption,
                    Tag = tag
                });
            }
        }

        public void Unsubscribe<TMessage>(object recipient, Action<TMessage> action = null)
            where TMessage : MvxMessage
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.MessageType == typeof(TMessage)
                                              && ReferenceEquals(s.Recipient, recipient)
                                              && (action == null || Equals(s.Action, action)));
            }
        }

        /// <summary>
        /// The sender argument is ignored, and MvvmCross's Publish takes no sender at all.
        /// </summary>
        public void Publish<TMessage>(object sender, TMessage message, string tag = null) where TMessage : MvxMessage
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            Subscription[] targets;
            var messageType = message.GetType();
            lock (_subscriptions)
            {
                targets = _subscriptions.Where(s => s.MessageType.IsAssignableFrom(messageType) && s.Tag == tag).ToArray();
            }

            foreach (var subscription in targets)
            {
                var invoke = subscription.Invoke;
                void Deliver() => invoke(message);
                switch (subscription.ThreadOption)
                {
                    case ThreadOption.BackgroundThread:
                        Task.Run(Deliver);
                        break;
                    case ThreadOption.UiThread:
                        IMvxMainThreadAsyncDispatcher dispatcher = null;
                        if (Mvx.IoCProvider?.TryResolve(out dispatcher) == true && dispatcher != null)
                            dispatcher.ExecuteOnMainThreadAsync(Deliver);
                        else
                            Deliver();
                        break;
                    default:
                        Deliver();
                        break;
                }
            }
        }
    }
}
