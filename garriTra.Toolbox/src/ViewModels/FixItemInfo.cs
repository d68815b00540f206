/*
 * Base view model for one diagnostic item. Subclasses implement Check to set Status, Information
 * and Solution, and implement ExecuteFixCommand to repair; the UI reaches that repair through
 * FixCommand.
 */
using garriTra.Toolbox.Models;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace garriTra.Toolbox.ViewModels
{
    public abstract class FixItemInfo : ViewModelBase
    {
        public abstract FixType CheckFixType { get; }

        private StatusType _status;
        private string _information;
        private string _solution;
        private RelayCommand _fixCommand;

        internal abstract void ExecuteFixCommand();
        internal abstract void Check();

        public StatusType Status
        {
            get => _status;
            // MvvmLight's Set stores the value and raises PropertyChanged only when it differs
            // from the current one, so bound views refresh on change.
            set => Set(() => Status, ref _status, value);
        }

        public string Information
        {
            get => _information;
            set => Set(() => Information, ref _information, value);
        }

        public string Solution
        {
            get => _solution;
            set => Set(() => Solution, ref _solution, value);
        }

        /// <summary>
        /// Created on first access and reused afterward; without a CanExecute delegate the command
        /// is always enabled, including for items whose fix does nothing.
        /// </summary>
        public RelayCommand FixCommand => _fixCommand ?? (_fixCommand = new RelayCommand(ExecuteFixCommand));
    }
}
