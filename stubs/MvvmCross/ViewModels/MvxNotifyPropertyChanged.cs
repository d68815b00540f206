// Stand-in for MvvmCross: INotifyPropertyChanged base with SetProperty and RaisePropertyChanged.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        private bool _shouldAlwaysRaiseInpcOnUserInterfaceThread = true;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The dispatcher of the UI thread, from the container.</summary>
        protected IMvxMainThreadAsyncDispatcher AsyncDispatcher => Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>();

        public bool ShouldAlwaysRaiseInpcOnUserInterfaceThread() => _shouldAlwaysRaiseInpcOnUserInterfaceThread;

        public void ShouldAlwaysRaiseInpcOnUserInterfaceThread(bool value) => _shouldAlwaysRaiseInpcOnUserInterfaceThread = value;

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            return RaisePropertyChanged(GetPropertyName(property));
        }

        public virtual Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            return RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
        }

        public virtual Task RaiseAllPropertiesChanged()
        {
            return RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));
        }

        /// <summary>
        /// Raised on the main thread through the registered <see cref="IMvxMainThreadAsyncDispatcher"/>
        /// when there is one (and the instance asks for it); else at once on the calling thread.
        /// </summary>
        public virtual Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            if (PropertyChanged == null)
                return Task.CompletedTask;

            void Raise() => PropertyChanged?.Invoke(this, changedArgs);

            IMvxMainThreadAsyncDispatcher dispatcher = null;
            if (ShouldAlwaysRaiseInpcOnUserInterfaceThread() && Mvx.IoCProvider?.TryResolve(out dispatcher) == true && dispatcher != null)
                return dispatcher.ExecuteOnMainThreadAsync(Raise);

            Raise();
            return Task.CompletedTask;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        private static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            var body = property.Body;
            if (body is UnaryExpression unary)
                body = unary.Operand;
            if (body is MemberExpression member)
                return member.Member.Name;
            throw new ArgumentException("Expression must name a property", nameof(property));
        }
    }
}
