/*
 * Base view model for one presentation check. Subclasses supply Validate, Solve and the two
 * outcome handlers. Process runs Validate, stores the outcome in the bindable IsValid, then calls
 * the matching handler, so IsValid stays null until Process first runs. SolveCommand exposes the
 * subclass's Solve to the view.
 */
using System.Windows;
using System.Windows.Media;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Plugins.PresentationRating.Properties;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.PresentationRating.Model
{
    public abstract class RatingItem : MvxViewModel
    {
        private readonly string _mvxAddress;
        private readonly Geometry _icon;

        private string _result;
        private bool? _isValid;
        private string _title;
        private IMvxCommand _solveCommand;
        private readonly string _controlName;

        protected RatingItem(string title, int iconNumber, string mvxAddress)
        {
            _mvxAddress = mvxAddress;
            Title = title;
            // The resource key is built from the number, so iconNumber 3 reads
            // PresentationRating_Icon3. It is parsed as path data in the constructor, so text that
            // doesn't parse makes construction fail.
            _icon = Geometry.Parse(Resources.ResourceManager.GetString($"PresentationRating_Icon{iconNumber}"));
            // Removes the RatingItem text from the runtime type name, so LayoutRatingItem becomes
            // Rating.Layout.
            _controlName = $"Rating.{GetType().Name.Replace("RatingItem", string.Empty)}";
        }

        public string MvxAddress => _mvxAddress;

        /// <summary>
        /// The command is created on first access and reused after that.
        /// </summary>
        public IMvxCommand SolveCommand =>
            _solveCommand ?? (_solveCommand = new MvxCommand(() => { Solve(); }));

        public Geometry Icon => _icon;

        public string ControlName => _controlName;

        public string Result
        {
            get => _result;
            set => SetProperty(ref _result, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool? IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        protected abstract bool Validate(Presentation presentation, PresentationDocument document);

        /// <summary>
        /// IsValid is set before the handler runs, so the handler and any bound view already see
        /// the new outcome. The returned bool repeats that outcome for the caller.
        /// </summary>
        public bool Process(Presentation presentation, PresentationDocument document)
        {
            if (Validate(presentation, document))
            {
                IsValid = true;
                HandleIfValid();
                return true;
            }
            else
            {
                IsValid = false;
                HandleIfInvalid();
                return false;
            }
        }

        protected abstract void Solve();

        protected abstract void HandleIfValid();

        protected abstract void HandleIfInvalid();
    }
}
