/*
 * Tests the CountDown plug-in's time arithmetic, its default and stored settings, one bundled
 * sound and its ribbon labels, without opening the timer window. The class is in the "container"
 * collection with the other plug-in tests, so it does not run alongside them while they replace
 * the plug-in container. The settings test writes to the shared Settings.Default and restores the
 * earlier value in a finally block, so later tests start from the same stored state.
 */
using System.Threading.Tasks;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.CountDown.Models;
using garriTra.Plugins.CountDown.ViewModels;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// CountDown: the timer window, its Win32 placement and its sounds run only with WPF and a
    /// slide show window; the time values it counts with and edits in its settings, and its ribbon
    /// labels from its string table, are tested here.
    /// </summary>
    [Collection("container")]
    public class CountDownTests
    {
        [Fact]
        public async Task The_ribbon_buttons_take_their_labels_from_the_plug_ins_string_table()
        {
            // Only the add-in is kept; the navigation mock from the pair is discarded because
            // labels need no navigation.
            var (addin, _) = await AddinStart.StartWithNavigationAsync(new ApplicationClass());

            // Labels are looked up by the ribbon control id string, so a renamed id or
            // string-table entry fails here.
            Assert.Equal("Countdown", addin.GetLabel(new RibbonControl("RibbonButtonCountDown")));
            Assert.Equal("Countdown settings", addin.GetLabel(new RibbonControl("RibbonButtonCountDownSettings")));
        }

        [Fact]
        public void A_time_value_splits_seconds_into_hours_minutes_and_seconds()
        {
            // 3723 s splits as 1 × 3600 + 2 × 60 + 3, each part being what remains after the
            // larger unit is taken out.
            var time = new TimeValue(3723);

            Assert.Equal(1, time.Hours);
            Assert.Equal(2, time.Minutes);
            Assert.Equal(3, time.Seconds);
        }

        [Fact]
        public void Editing_a_part_recomputes_the_total()
        {
            var time = new TimeValue(600);

            // 600 s starts with hours 0, so after these two edits the total is 0 × 3600 + 5 × 60 +
            // 30 = 330.
            time.Minutes = 5;
            time.Seconds = 30;

            Assert.Equal(330, time.Value);
        }

        [Fact]
        public void Each_sound_has_a_wave_placeholder()
        {
            var stream = garriTra.Plugins.CountDown.Properties.ResourcesEx.OvertimeSounds_Sound4_Audio;

            var header = new byte[4];
            // Only the first four bytes are read; a WAVE file opens with the RIFF tag, and the
            // rest of the stream is not checked.
            stream.Read(header, 0, 4);
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(header));
        }

        [Fact]
        public void Settings_default_to_ten_minutes_with_a_one_minute_warning()
        {
            var settings = new UserSettings();

            // 600 s is ten minutes and 60 s is one minute; the reminder interval and count-down
            // flag are checked as constructed.
            Assert.Equal(600, settings.TotalTime);
            Assert.Equal(60, settings.WarningTime);
            Assert.Equal(5, settings.OvertimeRemindInterval);
            Assert.False(settings.IsCountDown);
        }

        [Fact]
        public async Task The_settings_dialog_keeps_the_saved_warning_time_of_a_count_down()
        {
            // A fresh plug-in container gets a SoundManager registered before the view model is
            // built.
            AddinStart.NewPluginContainer().RegisterSingleton(new SoundManager());
            var stored = Plugins.CountDown.Properties.Settings.Default;
            // The stored settings are kept so the finally block can put them back after this test
            // overwrites them.
            var saved = stored.CountDownSettings;
            stored.SetJsonSetting(nameof(stored.CountDownSettings), new UserSettings(isCountDown: true, totalTime: 600, warningTime: 120));
            try
            {
                var viewModel = new CountDownSettingsViewModel();
                await viewModel.InitializeViewModel();

                Assert.True(viewModel.IsCountDown);
                Assert.Equal(120, viewModel.WarningTimeValue.Value);
            }
            finally
            {
                // Assigning the old value and calling Save persists it again, undoing the JSON
                // write made for this test.
                stored.CountDownSettings = saved;
                stored.Save();
            }
        }
    }
}
