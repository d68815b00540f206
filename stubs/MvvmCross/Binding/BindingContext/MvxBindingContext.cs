// Stand-in for MvvmCross (Binding): the binding context a view owns; it holds the data context.
// Bindings themselves are WPF's own here.
using System;
using MvvmCross.Base;

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext : IMvxDataConsumer
    {
        event EventHandler DataContextChanged;
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        private object _dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            _dataContext = dataContext;
        }

        public event EventHandler DataContextChanged;

        public object DataContext
        {
            get => _dataContext;
            set
            {
                if (ReferenceEquals(_dataContext, value))
                    return;
                _dataContext = value;
                DataContextChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The set of fluent bindings of a view to its view model.
    /// </summary>
    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource>
        where TOwningTarget : class, IMvxBindingContextOwner
    {
        /// <summary>
        /// Unlike the MvvmCross set, this one has no Bind or Apply members; it only keeps the
        /// owner, so nothing is bound through it.
        /// </summary>
        public MvxFluentBindingDescriptionSet(TOwningTarget bindingContextOwner)
        {
            BindingContextOwner = bindingContextOwner;
        }

        public TOwningTarget BindingContextOwner { get; }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static void CreateBindingContext(this IMvxBindingContextOwner view)
        {
            view.BindingContext = new MvxBindingContext();
        }

        public static MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget target)
            where TTarget : class, IMvxBindingContextOwner
        {
            return new MvxFluentBindingDescriptionSet<TTarget, TSource>(target);
        }
    }
}
