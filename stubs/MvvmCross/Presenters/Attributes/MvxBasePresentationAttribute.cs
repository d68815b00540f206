// Stand-in for MvvmCross: the base of presentation attributes.
using System;

namespace MvvmCross.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public abstract class MvxBasePresentationAttribute : Attribute
    {
        /// <summary>
        /// The view to show; filled in by the presenter where the attribute leaves it empty.
        /// </summary>
        public Type ViewType { get; set; }

        /// <summary>
        /// The view model shown; filled in by the presenter where the attribute leaves it empty.
        /// </summary>
        public Type ViewModelType { get; set; }
    }
}
