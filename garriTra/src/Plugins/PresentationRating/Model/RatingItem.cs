/*
 * Base class for one check in a presentation rating. Each subclass gives its kind, a validation
 * against the open presentation and its Open XML package, and a fix. Process runs the validation
 * and stores the outcome in IsValid, which raises change notifications for bound views.
 * SolveCommand runs the fix on demand.
 */
using System;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Models.Client.Session;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Vanara.Extensions.Reflection;

namespace garriTra.Plugins.PresentationRating.Model
{
    public abstract class RatingItem : MvxNotifyPropertyChanged
    {
        private object _invalidResultArgs;
        /// <summary>
        /// Null until Process has run, then the result of Validate.
        /// </summary>
        private bool? _isValid;
        private IMvxCommand _solveCommand;
        private readonly string _iconKey;
        private readonly string _titleKey;
        private readonly string _invalidResultKey;

        protected RatingItem(RatingKind kind)
        {
            Name = kind;
            // Resource keys are built from the kind name; for kind Theme the title key is
            // PresentationRating_Theme_Title.
            _iconKey = $"PresentationRating_{kind}_Icon";
            _titleKey = $"PresentationRating_{kind}_Title";
            _invalidResultKey = $"PresentationRating_{kind}_InvalidResult";
        }

        public RatingKind Name { get; }

        public string IconKey => _iconKey;

        public string TitleKey => _titleKey;

        public string InvalidResultKey => _invalidResultKey;

        public object InvalidResultArgs
        {
            get => _invalidResultArgs;
            set => SetProperty(ref _invalidResultArgs, value);
        }

        public bool? IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        /// <summary>
        /// Created on first access and reused afterwards, so every binding sees the same command
        /// instance.
        /// </summary>
        public IMvxCommand SolveCommand => _solveCommand ??= new MvxAsyncCommand(SolveHandler);

        protected abstract bool Validate(Microsoft.Office.Interop.PowerPoint.Presentation presentation, PresentationDocument document);

        protected abstract Task Solve();

        public void Process(Microsoft.Office.Interop.PowerPoint.Presentation presentation, PresentationDocument document)
        {
            IsValid = Validate(presentation, document);
        }

        private async Task SolveHandler()
        {
            await Solve();
        }
    }
}
