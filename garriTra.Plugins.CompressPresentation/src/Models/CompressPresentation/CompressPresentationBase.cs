/*
 * Provides the shared base for each removable presentation part: a checkable, bindable item that
 * formats TotalCount into CountString and offers IsMatch, Count and Clean per element. Each
 * subclass's Clean returns early unless IsMatch holds. TryClean and DeleteObject log and swallow
 * failures, so one bad element does not stop the caller.
 */
using System;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using garriTra.Helpers.ComHelper;
using garriTra.Logger;

namespace garriTra.Plugins.CompressPresentation.Models.CompressPresentation
{
    public enum CompressPresentationPart
    {
        Layout = 0,
        Animation,
        OffSlideContent,
        InvisibleContent,
        Note,
        Comment
    }

    [DataContract]
    public abstract class CompressPresentationBase : ViewModelBase
    {
        public abstract CompressPresentationPart Type { get; }
        public abstract string CountStringFormat { get; }

        private bool _isChecked = true;

        protected CompressPresentationBase()
        {
            // This calls the abstract CountStringFormat. It works because derived property
            // initializers run before the base constructor, so the format is already set.
            RefreshCount();
        }

        [DataMember]
        public bool IsChecked
        {
            get => _isChecked;
            set => Set(() => IsChecked, ref _isChecked, value);
        }

        public string CountString
        {
            get => _countString;
            set => Set(() => CountString, ref _countString, value);
        }

        public int TotalCount
        {
            get => _totalCount;
            set
            {
                // Set returns true only when the value changed, so CountString is reformatted only
                // then.
                if (Set(() => TotalCount, ref _totalCount, value))
                {
                    RefreshCount();
                }
            }
        }

        private string _countString;

        private int _totalCount;

        private void RefreshCount()
        {
            CountString = string.Format(CountStringFormat, TotalCount);
        }

        /// <summary>
        /// The default counts one per matching element. For example, a hidden shape counts 1 and
        /// anything else counts 0.
        /// </summary>
        public virtual int Count<T>(T element)
        {
            if (IsMatch(element))
            {
                return 1;
            }
            return 0;
        }

        public void DeleteObject<T>(T obj)
        {
            try
            {
                // Delete is called by name, so any interop object with a Delete method can be
                // passed. An exception is logged and swallowed, which lets deletion loops
                // continue.
                InvokeHelper.InvokeMethod(obj, "Delete", null, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "fail to delete object");
            }
        }

        public void TryClean<T>(T element)
        {
            try
            {
                Clean(element);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "fail to clean element");
            }
        }

        internal abstract void Clean<T>(T element);

        public abstract bool IsMatch<T>(T element);
    }
}
