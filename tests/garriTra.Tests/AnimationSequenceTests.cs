/*
 * Each test builds the slide's main-sequence effects into AnimationItems, refreshes each with a
 * series setting, a selected flag, a value handler and its index, then applies the value to the
 * effect's timing. The series, the clamping and the saved settings are also checked on their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garriTra.Plugins.AnimationSequence.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using Xunit;
using MsoAnimEffect = Microsoft.Office.Interop.PowerPoint.MsoAnimEffect;

namespace garriTra.Tests
{
    /// <summary>
    /// AnimationSequence: the slide's effects get a value series on their delay or duration. The
    /// window lists and previews them through WPF, so the items are driven here the way its
    /// preview and apply commands drive them.
    /// </summary>
    public class AnimationSequenceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so timing changes made by one test never
        /// reach another.
        /// </summary>
        private readonly Slide _slide;

        public AnimationSequenceTests()
        {
            _slide = AddinStart.NewSlide(new ApplicationClass());
            // The three shapes sit 60 points apart, each with one fade effect, so the main
            // sequence holds three effects in shape order.
            for (var i = 0; i < 3; i++)
            {
                var shape = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10 + i * 60, 10, 50, 50);
                _slide.TimeLine.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFade);
            }
        }

        /// <summary>
        /// Each call wraps every main-sequence effect in a new item, all under one main-sequence
        /// group.
        /// </summary>
        private List<AnimationItem> Items() =>
            _slide.TimeLine.MainSequence.OfType<Effect>()
                .Select(effect => new AnimationItem(new AnimationGroup(AnimationGroupKind.MainSequence, 0, null), effect)).ToList();

        [Fact]
        public void Selected_effects_get_an_arithmetic_series_of_delays()
        {
            var setting = new ArithmeticValueSettingViewModel { StartValue = 0.5, IntervalValue = 0.25 };
            var items = Items();

            // The loop index is the series position: 0.5 + 0.25 × i gives 0.5, 0.75 and 1.
            for (var i = 0; i < items.Count; i++)
            {
                items[i].Refresh(setting, true, new DealDelayValue(), i);
                items[i].Apply(ValueKind.Delay);
            }

            Assert.Equal(new[] { 0.5f, 0.75f, 1f }, _slide.TimeLine.MainSequence.OfType<Effect>().Select(e => e.Timing.TriggerDelayTime));
        }

        [Fact]
        public void An_unselected_effect_keeps_its_own_timing()
        {
            var effect = _slide.TimeLine.MainSequence.OfType<Effect>().First();
            effect.Timing.Duration = 1.5f;
            var item = Items().First();

            // Because the selected flag is false, the item keeps the effect's own 1.5 despite the
            // geometric series.
            item.Refresh(new GeometricValueSettingViewModel { StartValue = 0.1, IntervalValue = 2 }, false, new DealDurationValue(), 0);
            item.Apply(ValueKind.Duration);

            Assert.Equal(1.5, item.Value, 3);
            Assert.Equal(1.5f, effect.Timing.Duration);
        }

        [Fact]
        public void Series_follow_their_setting()
        {
            // The geometric value at index 3 is 0.1 × 2³ = 0.8. In a custom expression # takes the
            // index, so 3 × 0.5 = 1.5. No expression gives 0, and an incomplete one throws.
            Assert.Equal(0.8, new GeometricValueSettingViewModel { StartValue = 0.1, IntervalValue = 2 }.GetValue(3), 6);
            Assert.Equal(1.5, new CustomValueSettingViewModel { Expression = "# * 0.5" }.GetValue(3), 6);
            Assert.Equal(0, new CustomValueSettingViewModel().GetValue(3));
            Assert.ThrowsAny<Exception>(() => new CustomValueSettingViewModel { Expression = "# *" }.GetValue(1));
            var random = new RandomValueSettingViewModel { Minimum = 1, Maximum = 2 };
            // All twenty draws, for indices 0 to 19, must fall within the bounds, both ends
            // included.
            Assert.All(Enumerable.Range(0, 20).Select(random.GetValue), value => Assert.InRange(value, 1, 2));
        }

        [Fact]
        public void Values_are_clamped_to_what_the_timing_takes()
        {
            // Delays are clamped to the range 0 to 65536, and negative durations become 0.
            Assert.Equal(0, new DealDelayValue().GetSelectedValue(-1));
            Assert.Equal(65536, new DealDelayValue().GetSelectedValue(70000));
            Assert.Equal(0, new DealDurationValue().GetSelectedValue(-0.5));
        }

        [Fact]
        public void Saved_settings_default_to_delay_and_the_four_series()
        {
            var settings = new UserSettings();

            // A new UserSettings starts on delays and holds one setting of each series kind, in
            // this order.
            Assert.Equal(ValueKind.Delay, settings.ValueKind);
            Assert.Equal(new[] { ValueSettingKind.Arithmetic, ValueSettingKind.Geometric, ValueSettingKind.Random, ValueSettingKind.Custom },
                settings.ValueSettings.Select(setting => setting.Kind).ToArray());
        }

        [Fact]
        public void Saved_settings_load_back_with_the_chosen_kinds()
        {
            // Stored with type names, the way the window saves and reads them.
            var json = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects };
            // Type names are written for every object, so the settings read back as the classes
            // that were saved.
            var saved = JsonConvert.SerializeObject(new UserSettings(ValueKind.Duration, ValueSettingKind.Random), json);

            var settings = JsonConvert.DeserializeObject<UserSettings>(saved, json);

            Assert.Equal(ValueKind.Duration, settings.ValueKind);
            Assert.Equal(ValueSettingKind.Random, settings.ValueSettingKind);
        }
    }
}
