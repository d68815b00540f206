/*
 * Holds three paragraph spacing values for a ribbon control, restores them from a JSON user
 * setting on initialization, and writes them onto a text frame's paragraph format when applied.
 * Base initialization runs before the settings load. Each successful apply saves the current
 * values, so the next load restores the last values applied. The frame is reached through dynamic,
 * so any object exposing TextRange.ParagraphFormat with these members works at run time.
 */
#region Imports

using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.UniformTextFrame.Shared;
using garriTra.Theme.Extensions.Helpers;
using System.Threading.Tasks;

#endregion Imports

namespace garriTra.Plugins.UniformParagraph.ViewModels
{
    public class UniformParagraphViewModel : UniformTextFrameViewModel
    {
        #region Fields

        private double _spaceAfter;
        private double _spaceBefore;
        private double _spaceWithin;
        private readonly double _spaceMaximum;
        private readonly double _spaceInterval;
        private readonly double _spaceIntervalLarge;
        private readonly string _spaceStringFormat;

        #endregion Fields

        #region Constructors

        public UniformParagraphViewModel()
        {
            // The spacing range is 0 to 5, stepped by 0.01 or 0.10; the format shows two decimals,
            // so 1.5 displays as "1.50".
            _spaceMaximum = 5;
            _spaceInterval = 0.01;
            _spaceIntervalLarge = 0.10;
            _spaceStringFormat = "{0:0.00}";
            this.Header = Properties.Resources.RibbonButtonUniformParagraph_Label;
        }

        #endregion Constructors

        #region Public Properties

        public double SpaceMinimum => 0;
        public double SpaceMaximum => _spaceMaximum;
        public double SpaceInterval => _spaceInterval;
        public double SpaceIntervalLarge => _spaceIntervalLarge;
        public string SpaceStringFormat => _spaceStringFormat;

        public double SpaceWithin
        {
            get => _spaceWithin;
            set => SetProperty(ref _spaceWithin, value);
        }

        public double SpaceBefore
        {
            get => _spaceBefore;
            set => SetProperty(ref _spaceBefore, value);
        }

        public double SpaceAfter
        {
            get => _spaceAfter;
            set => SetProperty(ref _spaceAfter, value);
        }

        #endregion Public Properties

        #region Public Methods

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Assigning through the property setters rather than the fields lets the loaded values
            // pass through SetProperty.
            LoadSettings();
        }

        public override async void ApplyUniformTextFrame(object textFrame)
        {
            await this.Try(() =>
                {
                    // A null frame returns early, so nothing is applied and nothing is saved.
                    // LineRuleWithin is set to true before SpaceWithin, so Office reads
                    // SpaceWithin as a number of lines rather than points.
                    if (textFrame == null)
                        return Task.CompletedTask;
                    ((dynamic)textFrame).TextRange.ParagraphFormat.LineRuleWithin =
                        Microsoft.Office.Core.MsoTriState.msoTrue;
                    ((dynamic)textFrame).TextRange.ParagraphFormat.SpaceWithin
                    = SpaceWithin;
                    ((dynamic)textFrame).TextRange.ParagraphFormat.SpaceBefore
                    = SpaceBefore;
                    ((dynamic)textFrame).TextRange.ParagraphFormat.SpaceAfter
                    = SpaceAfter;
                    // Reached only after all four assignments succeed; an exception earlier skips
                    // the save.
                    SaveSettings();
                    return Task.CompletedTask;
                }, "fail to apply text frame");
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Appends User permanent settings
        /// to the view model
        /// </summary>
        private void LoadSettings()
        {
            // The "UniformParagraphSetting" key must match the one in SaveSettings, or saved
            // values are never read back.
            var userSettings = SettingsHelper.LoadJsonSetting
                <UserSettings>
                (Properties.Settings.Default,
                "UniformParagraphSetting", false, null);
            SpaceWithin = userSettings.SpaceWithin;
            SpaceAfter = userSettings.SpaceAfter;
            SpaceBefore = userSettings.SpaceBefore;
        }

        /// <summary>
        /// The UserSettings arguments go in the order within, before, after.
        /// </summary>
        private void SaveSettings() =>
            SettingsHelper.SaveJsonSetting<UserSettings>(
                Properties.Settings.Default,
                "UniformParagraphSetting",
                new UserSettings(SpaceWithin, SpaceBefore, SpaceAfter), false);

        #endregion Private Methods
    }
}
