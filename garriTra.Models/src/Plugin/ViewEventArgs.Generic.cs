/*
 * Base event arguments naming the view type to open, an optional view model type and whether it is
 * modal; the created view and its dialog model are attached afterwards through SetInstances.
 */
using System;

namespace garriTra.Models.Plugin
{
    public abstract class ViewEventArgs<T> : EventArgs
    {
        private readonly Type _viewType;
        private readonly Type _viewModelType;
        private readonly bool _modal;

        /// <summary>
        /// Null until SetInstances is called.
        /// </summary>
        public T ViewInstance { get; private set; }

        public IMetroDialogModel ViewModelInstance { get; private set; }

        /// <summary>
        /// By default there is no view model type and the view is modal.
        /// </summary>
        protected ViewEventArgs(Type viewType, Type viewModelType = null, bool modal = true)
        {
            _viewType = viewType;
            _viewModelType = viewModelType;
            _modal = modal;
        }

        public Type ViewType { get { return _viewType; } }

        public Type ViewModelType { get { return _viewModelType; } }

        public bool Modal { get { return _modal; } }

        /// <summary>
        /// Calling this again replaces both instances.
        /// </summary>
        public void SetInstances(T viewInstance, IMetroDialogModel viewModelInstance)
        {
            ViewInstance = viewInstance;
            ViewModelInstance = viewModelInstance;
        }
    }
}
