// Stand-in for Microsoft.Xaml.Behaviors.Wpf: Interaction.Triggers, EventTrigger and InvokeCommandAction.
// A trigger attached to an element listens to the named event of that element and runs its actions;
// InvokeCommandAction executes its command, with the event arguments as parameter when asked.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/xaml/behaviors", "i")]

namespace Microsoft.Xaml.Behaviors
{
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        /// <summary>The element's triggers, created and attached on first use.</summary>
        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    public class TriggerCollection : FreezableCollection<TriggerBase>
    {
        private readonly DependencyObject _associatedObject;

        internal TriggerCollection(DependencyObject associatedObject)
        {
            _associatedObject = associatedObject;
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                    foreach (TriggerBase trigger in e.OldItems)
                        trigger.Detach();
                if (e.NewItems != null)
                    foreach (TriggerBase trigger in e.NewItems)
                        trigger.Attach(_associatedObject);
            };
        }

        protected override Freezable CreateInstanceCore() => new TriggerCollection(_associatedObject);
    }

    public class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
    }

    [ContentProperty(nameof(Actions))]
    public abstract class TriggerBase : Animatable
    {
        protected TriggerBase()
        {
            Actions = new TriggerActionCollection();
        }

        public TriggerActionCollection Actions { get; }

        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        internal void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected void InvokeActions(object parameter)
        {
            // Every action runs here. In the library, an action whose IsEnabled is false is
            // skipped, and a PreviewInvoke handler can cancel the run.
            foreach (var action in Actions)
                action.CallInvoke(AssociatedObject, parameter);
        }
    }

    public class EventTrigger : TriggerBase
    {
        private Delegate _handler;
        private EventInfo _event;

        public string EventName { get; set; }

        protected override void OnAttached()
        {
            // The event is always looked up on the associated object. The library's EventTrigger
            // can also listen to another element through SourceObject or SourceName.
            _event = AssociatedObject?.GetType().GetEvent(EventName ?? "Loaded");
            if (_event == null)
                throw new ArgumentException($"{AssociatedObject?.GetType().Name} has no event {EventName}.");
            var invoke = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, invoke);
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching()
        {
            if (_event != null && _handler != null)
                _event.RemoveEventHandler(AssociatedObject, _handler);
            _event = null;
            _handler = null;
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }

        protected override Freezable CreateInstanceCore() => new EventTrigger();
    }

    public abstract class TriggerAction : Animatable
    {
        internal void CallInvoke(DependencyObject associatedObject, object parameter)
        {
            // An action gets its AssociatedObject only when it first runs, so it is null until
            // then. The library sets it when the trigger is attached.
            AssociatedObject = associatedObject;
            Invoke(parameter);
        }

        protected DependencyObject AssociatedObject { get; private set; }

        protected abstract void Invoke(object parameter);
    }

    public sealed class InvokeCommandAction : TriggerAction
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction), new PropertyMetadata(null));

        public static readonly DependencyProperty PassEventArgsToCommandProperty =
            DependencyProperty.Register(nameof(PassEventArgsToCommand), typeof(bool), typeof(InvokeCommandAction), new PropertyMetadata(false));

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public bool PassEventArgsToCommand { get => (bool)GetValue(PassEventArgsToCommandProperty); set => SetValue(PassEventArgsToCommandProperty, value); }

        protected override void Invoke(object parameter)
        {
            var command = Command;
            if (command == null)
                return;
            // No EventArgsConverter or EventArgsParameterPath is offered, unlike the library, so
            // the event arguments pass to the command unchanged.
            var commandParameter = CommandParameter ?? (PassEventArgsToCommand ? parameter : null);
            if (command.CanExecute(commandParameter))
                command.Execute(commandParameter);
        }

        protected override Freezable CreateInstanceCore() => new InvokeCommandAction();
    }
}
