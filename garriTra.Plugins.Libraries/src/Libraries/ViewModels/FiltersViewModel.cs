/*
 * Holds the advanced-filters dialog for the libraries view: the constructor sets the dialog header
 * from a resource string, and the owning libraries view model is stored through SetProperty.
 */
using garriTra.Plugins.Libraries.Models;
using garriTra.Theme.Extensions.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace garriTra.Plugins.Libraries.ViewModels
{
    public class FiltersViewModel : MetroDialogModel, ISupportParentViewModel<ILibrariesViewModel>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FiltersViewModel()
        {
            // Settings
            this.Header = Properties.Resources.Library_AdvancedFilters;
        }

        private ILibrariesViewModel _ParentViewModel;
        /// <summary>
        /// The literal "ParentViewModel" passed to SetProperty must match this property's name if
        /// it is renamed.
        /// </summary>
        public ILibrariesViewModel ParentViewModel { get { return this._ParentViewModel; } set { base.SetProperty<ILibrariesViewModel>(ref this._ParentViewModel, value, "ParentViewModel"); } }
    }
}
