/*
 * Holds three paragraph-spacing values as bindable properties, writes them into an Office text
 * frame's paragraph format on demand, and stores them in the plugin's user settings under the
 * "UniformParagraphSetting" key. ApplyUniformTextframe overrides the base text-frame step: it
 * writes the values first and saves only if every write succeeded. LoadSettings reads that same
 * key back into the properties.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using garriTra.Helpers.Extensions;
using garriTra.Helpers.Internals;
using garriTra.Plugins.StandardSpecification.Models;
using garriTra.Plugins.StandardSpecification.Properties;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Core;
using garriTra.Helpers.Messages;
using garriTra.Helpers.SettingWatch;
using garriTra.Helpers.SettingsHelper;
using garriTra.Logger;
using garriTra.Models.Plugins.Toolkit.VerticalTab;
using garriTra.Models.UI.Theme.Controls.Messages;
using garriTra.Plugins.StandardSpecification.ViewModels.TextSpecification.UniformTextFrame;

namespace garriTra.Plugins.StandardSpecification.ViewModels.TextSpecification.UniformParagraph
{
    public class UniformParagraphViewModel : UniformTextFrameViewModel
    {
        /// <summary>
        /// Passes a null dialog coordinator to the base constructor.
        /// </summary>
        public UniformParagraphViewModel()
            : this(null)
        {
        }

        public UniformParagraphViewModel(
            IDialogCoordinator dialogCoordinator)
            : base(dialogCoordinator)
        {}

        /// <summary>
        /// Because applying sets LineRuleWithin to true first, this value is read as a number of
        /// lines, so 1.5 gives one and a half line spacing. Set raises a change notification only
        /// when the value actually differs.
        /// </summary>
        public double SpaceWithin
        {
            get
            {
                return _spaceWithin;
            }
            set
            {
                Set(() => SpaceWithin, ref _spaceWithin, value);
            }
        }
        /// <summary>
        /// Written to the frame as given, since no line rule for before or after spacing is set
        /// here.
        /// </summary>
        public double SpaceBefore
        {
            get
            {
                return _spaceBefore;
            }
            set
            {
                Set(() => SpaceBefore, ref _spaceBefore, value);
            }
        }
        public double SpaceAfter
        {
            get
            {
                return _spaceAfter;
            }
            set
            {
                Set(() => SpaceAfter, ref _spaceAfter, value);
            }
        }

        #region Override Methods
        /// <summary>
        /// The frame is dynamic, so members are resolved at runtime and a wrong object shows up as
        /// a logged exception. A null frame returns early without saving.
        /// </summary>
        public override void ApplyUniformTextframe(dynamic textFrame)
        {
            try
            {
                if (textFrame == null) return;

                // Must come before SpaceWithin so the spacing is treated as lines rather than
                // points.
                textFrame.TextRange.ParagraphFormat.LineRuleWithin = MsoTriState.msoTrue;
                
                textFrame.TextRange.ParagraphFormat.SpaceWithin = _spaceWithin;

                textFrame.TextRange.ParagraphFormat.SpaceBefore = _spaceBefore;

                textFrame.TextRange.ParagraphFormat.SpaceAfter = _spaceAfter;

                // Reached only when all four writes succeed; a failed write is logged and nothing
                // is saved.
                SaveSettings();
            }
            catch (Exception e)
            {
                Log.Error(e, "error to apply text frame");
            }
        }
        #endregion Override Methods        

        #region User Setting
        private void LoadSettings()
        {
            try
            {
                var setting = SettingsHelper
                                .LoadSettings<UniformParagraphUserSettings>(
                                            Settings.Default,
                                            "UniformParagraphSetting");
                // Nothing stored means the current property values are kept.
                if (setting == null) return;

                SpaceWithin = setting.SpaceWithin;

                SpaceAfter = setting.SpaceAfter;
                SpaceBefore = setting.SpaceBefore;
                
            }
            catch (Exception)
            {
                // Drops the stored entry when reading or assigning it throws.
                Settings.Default.UniformParagraphSetting = null;
            }
        }

        private void SaveSettings()
        {
            var settings = Settings.Default;

            var name = "UniformParagraphSetting";

            // The snapshot is also kept in the UniformParagraphUserSettings member before being
            // saved under the key LoadSettings reads.
            var userSettings = UniformParagraphUserSettings = new UniformParagraphUserSettings
            {
                SpaceWithin = SpaceWithin,
                SpaceAfter = SpaceAfter,
                SpaceBefore =SpaceBefore,
            };
            
            SettingsHelper.SaveSettings(settings, name, userSettings);
        }
        #endregion User Setting
    }
}
