using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using garriTra.Helpers;
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    /// <summary>
    /// The basic view model implementation for design tools.
    /// </summary>
    public abstract class BasicViewModel : MetroFuncDialogModel,
        ISupportParentViewModel<DesignToolsViewModel>
    {
        /// <summary>
        /// Set only by OnButtonChanged in this class; outside writes are overwritten on the next
        /// collection change.
        /// </summary>
        private bool _hasButtons;
        private bool _visible;
        private readonly int _columnSpan;
        private readonly ApplicationHelper.Version _minVersion;
        private readonly DesignToolsKind _kind;
        private readonly ObservableCollection<TitleCommandButton> _buttons;
        private readonly string _toolTip;
        private DesignToolsViewModel _viewModel;

        protected BasicViewModel(DesignToolsKind kind,
            ApplicationHelper.Version minVersion = ApplicationHelper.Version.PowerPoint2003,
            int columnSpan = 1)
        {
            _columnSpan = columnSpan;
            _minVersion = minVersion;
            _kind = kind;

            // A module is shown until the user's list of visible kinds says otherwise.
            Visible = true;

            _buttons = new ObservableCollection<TitleCommandButton>();
            // Keeps HasButtons in step with the collection, so every add, remove or clear raises
            // its change notification.
            Buttons.CollectionChanged += OnButtonChanged;

            // The tooltip holds a resource key built from the kind name, not display text; for
            // kind Clipboard it is "Clipboard_Tooltip".
            _toolTip = $"{kind}_Tooltip";
        }

        /// <summary>
        /// Gets the column span.
        /// </summary>
        /// <value>
        /// The column span.
        /// </value>
        public int ColumnSpan => _columnSpan;

        /// <summary>
        /// Gets the min version of PowerPoint.
        /// </summary>
        /// <value>
        /// The min version.
        /// </value>
        public ApplicationHelper.Version MinVersion => _minVersion;

        public DesignToolsKind Kind => _kind;

        /// <summary>
        /// Gets the buttons.
        /// </summary>
        /// <value>
        /// The buttons.
        /// </value>
        public ObservableCollection<TitleCommandButton> Buttons => _buttons;

        public string ToolTip => _toolTip;

        /// <summary>
        /// Gets a value indicating whether this module is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        public bool Visible
        {
            get => _visible;
            set => SetProperty(ref _visible, value);
        }

        /// <summary>
        /// Gets a value indicating whether this instance has buttons.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has buttons; otherwise, <c>false</c>.
        /// </value>
        public bool HasButtons
        {
            get => _hasButtons;
            set => SetProperty(ref _hasButtons, value);
        }

        /// <summary>
        /// Gets or sets the parent view model.
        /// </summary>
        /// <value>
        /// The parent view model.
        /// </value>
        public DesignToolsViewModel ParentViewModel
        {
            get => _viewModel;
            set => _viewModel = value;
        }

        /// <summary>
        /// Creates the view models.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<BasicViewModel> CreateViewModels(ApplicationHelper.Version version)
        {
            var assembly = typeof(BasicViewModel).Assembly;
            // Finds every subclass in this assembly by reflection and has the container build
            // each; a type that is not a BasicViewModel is dropped by OfType.
            IEnumerable<BasicViewModel> instances = assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(BasicViewModel)))
                .Select(type => MvvmCross.Mvx.IoCProvider.IoCConstruct(type))
                .OfType<BasicViewModel>()
                .OrderBy(model => model.Kind)
                .Where(model => version >= model.MinVersion);

            // The query is lazy: each enumeration resolves the instances again, so callers that
            // enumerate twice may get different objects.
            return instances;
        }

        private void OnButtonChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs after each change, so an empty collection always sets HasButtons to false.
            HasButtons = Buttons.Any();
        }
    }
}
