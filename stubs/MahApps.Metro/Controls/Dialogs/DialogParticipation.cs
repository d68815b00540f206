// Stand-in for MahApps.Metro: ties a view model (the context) to the element that shows its dialogs.
using System.Collections.Generic;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public static class DialogParticipation
    {
        private static readonly IDictionary<object, DependencyObject> ContextRegistrationIndex = new Dictionary<object, DependencyObject>();

        /// <summary>The context (view model) whose dialogs the element shows.</summary>
        public static readonly DependencyProperty RegisterProperty =
            DependencyProperty.RegisterAttached("Register", typeof(object), typeof(DialogParticipation),
                new PropertyMetadata(null, RegisterPropertyChangedCallback));

        private static void RegisterPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                ContextRegistrationIndex.Remove(e.OldValue);
            }

            if (e.NewValue != null)
            {
                ContextRegistrationIndex[e.NewValue] = dependencyObject;
            }
        }

        public static void SetRegister(DependencyObject element, object context)
        {
            element.SetValue(RegisterProperty, context);
        }

        public static object GetRegister(DependencyObject element)
        {
            return element.GetValue(RegisterProperty);
        }

        internal static bool IsRegistered(object context)
        {
            return context != null && ContextRegistrationIndex.ContainsKey(context);
        }

        /// <summary>
        /// An unregistered or null context gives null in this stub, unlike MahApps, where this
        /// lookup indexes the dictionary directly and so throws for such a context.
        /// </summary>
        internal static DependencyObject GetAssociation(object context)
        {
            return context != null && ContextRegistrationIndex.TryGetValue(context, out var association) ? association : null;
        }
    }
}
