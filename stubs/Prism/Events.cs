// Stand-in for Prism.Events (Prism.Core): an event aggregator handing out one PubSubEvent per event
// type; an event calls its subscribers on publish, on the publisher's thread or on the UI thread
// (the synchronization context in force when the aggregator was created).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public sealed class SubscriptionToken
    {
    }

    public abstract class EventBase
    {
        public SynchronizationContext SynchronizationContext { get; set; }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private sealed class Subscription
        {
            public SubscriptionToken Token;
            public Delegate Action;
            public WeakReference Target;
            public System.Reflection.MethodInfo Method;
            public ThreadOption ThreadOption;

            /// <summary>Returns the delegate to call, or null when a weakly held subscriber is gone.</summary>
            public Action<TPayload> GetAction()
            {
                if (Action != null)
                    return (Action<TPayload>)Action;
                if (Method.IsStatic)
                    return (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), Method);
                var target = Target.Target;
                return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, Method);
            }

            public bool Matches(Action<TPayload> action)
            {
                if (Action != null)
                    return Action.Equals(action);
                return Method == action.Method && ReferenceEquals(Target.Target, action.Target);
            }
        }

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action) =>
            Subscribe(action, ThreadOption.PublisherThread, false);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption) =>
            Subscribe(action, threadOption, false);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            var subscription = new Subscription
            {
                Token = new SubscriptionToken(),
                ThreadOption = threadOption
            };
            // A subscriber not kept alive is held weakly, unless the delegate is a closure whose
            // target nothing else holds (then it is kept, or it would vanish at once).
            if (keepSubscriberReferenceAlive || action.Target == null || action.Method.IsStatic
                || action.Target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
            {
                subscription.Action = action;
            }
            else
            {
                subscription.Target = new WeakReference(action.Target);
                subscription.Method = action.Method;
            }
            lock (_subscriptions)
                _subscriptions.Add(subscription);
            return subscription.Token;
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Matches(subscriber));
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Token == token);
        }

        public bool Contains(Action<TPayload> subscriber)
        {
            lock (_subscriptions)
                return _subscriptions.Any(s => s.Matches(subscriber));
        }

        public void Publish(TPayload payload)
        {
            List<Subscription> subscriptions;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Action == null && !s.Method.IsStatic && !s.Target.IsAlive);
                subscriptions = _subscriptions.ToList();
            }
            foreach (var subscription in subscriptions)
            {
                var action = subscription.GetAction();
                if (action == null)
                    continue;
                switch (subscription.ThreadOption)
                {
                    // This stub runs a UIThread subscriber inline when no context was captured or
                    // the publisher is already on that context. Prism always posts UIThread
                    // subscribers to the captured context, and its Subscribe throws
                    // InvalidOperationException for UIThread when the aggregator was created
                    // without a context.
                    case ThreadOption.UIThread when SynchronizationContext != null && SynchronizationContext.Current != SynchronizationContext:
                        SynchronizationContext.Post(o => action((TPayload)o), payload);
                        break;
                    case ThreadOption.BackgroundThread:
                        ThreadPool.QueueUserWorkItem(o => action((TPayload)o), payload);
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = _synchronizationContext };
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}
