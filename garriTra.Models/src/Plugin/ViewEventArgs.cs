/*
 * Holds the data for opening a view: the view's type, an optional view model type and whether the
 * view is modal, which defaults to true. The string constructor resolves names through
 * TypeHelper.GetTypeFromString, so for a null or unknown name the result depends on that helper.
 */
using garriTra.Models.Helpers;
using System;

namespace garriTra.Models.Plugin
{
    /// <summary>
    /// Provides data for opening a view.
    /// </summary>
    public abstract class ViewEventArgs : EventArgs
    {
        private readonly Type viewType;

        private readonly Type viewModelType;

        private readonly bool modal;

        protected ViewEventArgs(
            Type viewType,
            Type viewModelType = null,
            bool modal = true)
        {
            this.viewType = viewType;
            this.viewModelType = viewModelType;
            this.modal = modal;
        }

        protected ViewEventArgs(
            string viewType,
            string viewModelType = null,
            bool modal = true)
        {
            this.viewType = TypeHelper.GetTypeFromString(viewType);
            // The helper is called even when viewModelType is left at its null default.
            this.viewModelType = TypeHelper.GetTypeFromString(viewModelType);
            this.modal = modal;
        }

        public Type ViewType
        {
            get { return viewType; }
        }

        public Type ViewModelType
        {
            get { return viewModelType; }
        }

        public bool Modal
        {
            get { return modal; }
        }
    }
}
