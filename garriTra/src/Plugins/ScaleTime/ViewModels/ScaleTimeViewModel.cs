/*
 * Estimates how long each slide of the active presentation runs, then scales every transition and
 * animation timing by one ratio. Refresh reads the slides into a map from slide index to seconds,
 * and ResetTiming shows the summed total next to the total times ScaleRatio. Apply multiplies
 * transition durations, effect durations and trigger delays by the ratio, clamping each to a
 * range. It then saves the ratio and starts a refresh. The totals need both the slide list and the
 * duration map; while either is null, ResetTiming does nothing and the ScaleRatio setter skips the
 * preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.ScaleTime.Helpers;
using garriTra.Plugins.ScaleTime.Properties;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.Commands;

namespace garriTra.Plugins.ScaleTime.ViewModels
{
    public class ScaleTimeViewModel : MetroFuncDialogModel
    {
        private readonly ILogger _logger;

        private IMvxCommand _applyCommand;
        private IMvxCommand _refreshCommand;
        private double _scaleRatio;
        /// <summary>
        /// Seconds per slide keyed by SlideIndex, built only by LoadPresentation; null until the
        /// first load finishes.
        /// </summary>
        private Dictionary<int, double>? _slideDurations;
        private TimeSpan _slideDurationsPreview;
        private string _slideDurationsPreviewString;
        private TimeSpan _slideDurationsSource;
        private string _slideDurationsSourceString;
        private List<Slide>? _slides;

        public ScaleTimeViewModel(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Fixed bounds, step and display format offered for the ratio; the ScaleRatio setter does
        /// not enforce them.
        /// </summary>
        public double ScaleInterval => 0.001;
        public double ScaleMaximum => 4;
        public double ScaleMinimum => 0.001;
        public string ScaleStringFormat => "0.000";

        public List<Slide>? Slides
        {
            get => _slides;
            set
            {
                if (!SetProperty(ref _slides, value))
                {
                    return;
                }

                // Recomputes both totals whenever a different list is assigned; an equal value
                // stops at SetProperty and skips this.
                ResetTiming();
            }
        }

        public TimeSpan SlideDurationsSource
        {
            get => _slideDurationsSource;
            private set
            {
                SetProperty(ref _slideDurationsSource, value);
                // The text uses TimeSpan components, so 90 seconds reads TotalMilliseconds: 90000,
                // Hours: 0, Minutes: 1, Seconds: 30.
                SlideDurationsSourceString = $"{nameof(SlideDurationsSource)} set to TotalMilliseconds: {value.TotalMilliseconds}, Hours: {value.Hours}, Minutes: {value.Minutes}, Seconds: {value.Seconds}";
            }
        }

        public TimeSpan SlideDurationsPreview
        {
            get => _slideDurationsPreview;
            private set
            {
                SetProperty(ref _slideDurationsPreview, value);
                SlideDurationsPreviewString = $"{nameof(SlideDurationsPreview)} set to TotalMilliseconds: {value.TotalMilliseconds}, Hours: {value.Hours}, Minutes: {value.Minutes}, Seconds: {value.Seconds}";
            }
        }

        public string SlideDurationsSourceString
        {
            get => _slideDurationsSourceString;
            private set
            {
                SetProperty(ref _slideDurationsSourceString, value);
            }
        }

        public string SlideDurationsPreviewString
        {
            get => _slideDurationsPreviewString;
            private set
            {
                SetProperty(ref _slideDurationsPreviewString, value);
            }
        }

        public double ScaleRatio
        {
            get => _scaleRatio;
            set
            {
                if (!SetProperty(ref _scaleRatio, value))
                {
                    return;
                }

                // Before the first load there is nothing to sum, so only the ratio is stored; e.g.
                // with a source total of 120 s and ratio 0.5 the preview becomes 60 s.
                if (_slideDurations == null)
                {
                    return;
                }

                var totalSeconds = SumSlideDurations();
                SlideDurationsPreview = TimeSpan.FromSeconds(totalSeconds * value);
            }
        }

        public IMvxCommand ApplyCommand =>
            _applyCommand ??= new MvxAsyncCommand(Apply, CanApply);

        public IMvxCommand RefreshCommand =>
            _refreshCommand ??= new MvxAsyncCommand(Refresh);

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            LoadUserSetting();
            // Execute starts the asynchronous refresh without awaiting it, so initialization can
            // return before the slides are read.
            RefreshCommand.Execute();
        }

        private async Task Refresh()
        {
            await LoadPresentation();
            // Runs after the load so the totals use the new duration map.
            ResetTiming();
        }

        private async Task Apply()
        {
            var slides = Slides;
            if (slides == null || !slides.Any())
            {
                return;
            }

            // Try runs ApplyTimingAsync under a busy dialog whose controller reports progress and
            // cancellation.
            await this.Try(ApplyTimingAsync, Resources.Message_Optimizing_presentation);
        }

        private bool CanApply()
        {
            // A zero total disables Apply; ResetTiming raises CanExecuteChanged after each
            // recompute so this is checked again.
            return Slides != null && Slides.Any() &&
                   _slideDurations != null && SumSlideDurations() > 0;
        }

        private void ResetTiming()
        {
            if (_slides == null || _slideDurations == null)
            {
                return;
            }

            // Property updates go through the main thread, since the view reads them.
            AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                var totalSeconds = SumSlideDurations();
                var sourceSpan = TimeSpan.FromSeconds(totalSeconds);
                var newSpan = TimeSpan.FromSeconds(totalSeconds * ScaleRatio);
                SlideDurationsSource = sourceSpan;
                SlideDurationsPreview = newSpan;
                ApplyCommand.RaiseCanExecuteChanged();
            }, true);
        }

        private double SumSlideDurations()
        {
            var slides = _slides;
            if (slides != null)
            {
                return slides.Select(GetSlideDuration).Sum();
            }

            // Callers guard against a null list before summing, so this throws only if that guard
            // is skipped.
            throw new NullReferenceException("The slides have not been loaded.");
        }

        private double GetSlideDuration(Slide slide)
        {
            // A slide with no entry, such as one reached after a cancelled load, counts as 0
            // seconds.
            return _slideDurations.TryGetValue(slide.SlideIndex, out var duration)
                ? duration
                : 0;
        }

        private async Task LoadPresentation()
        {
            var presentation = ActivePresentation;

            if (presentation == null)
            {
                return;
            }

            // With no active presentation or no slides, the earlier duration map is kept.
            var slides = presentation.Slides.OfType<Slide>().ToList();
            if (!slides.Any())
            {
                return;
            }

            await this.Try(async controller =>
            {
                controller.SetTitle(Resources.Message_Preparing_time_optimizer);
                controller.SetMessage(Resources.Message_Please_wait);

                var dictionary = new Dictionary<int, double>();

                var slideCount = slides.Count;
                for (var i = 0; i < slideCount; i++)
                {
                    // Cancelling keeps the slides read so far; the partial map is still stored
                    // below.
                    if (controller.IsCanceled)
                    {
                        break;
                    }

                    var slide = slides[i];

                    var slideDuration = 0d;
                    // The transition time counts only when the slide has an entry effect and the
                    // host's parsed version truncates above 12.
                    if (slide.SlideShowTransition.EntryEffect != PpEntryEffect.ppEffectNone)
                    {
                        var application = Application;
                        if (application != null && (int)application.Version.ToNullableFloat() > 12)
                        {
                            slideDuration += slide.SlideShowTransition.Duration;
                        }
                    }

                    slideDuration += TryGetSlideShowTiming(slide.TimeLine.MainSequence);

                    // Add throws if a SlideIndex occurs twice.
                    dictionary.Add(slide.SlideIndex, slideDuration);

                    // With 4 slides, progress reads 0.25 after the first one; the one-millisecond
                    // delay yields so the dialog can update.
                    controller.SetProgress((i + 1d) / slideCount);
                    await Task.Delay(1);
                }

                _slideDurations = dictionary;
            }, Resources.Message_Preparing_time_optimizer);
        }

        /// <summary>
        /// Animation effects of one sequence run on a shared clock: each effect that starts after
        /// the previous one or on a click moves the start offset to the latest end so far. An
        /// effect triggered with the previous one keeps the current offset. E.g. A with previous 1
        /// s, B after previous 2 s, C with previous 0.5 s: A ends at 1, B at 1+2=3, C at 1+0.5=1.5.
        /// The slide total is the maximum end, 3 s, and an empty sequence gives 0.
        /// </summary>
        private double TryGetSlideShowTiming(Sequence sequence)
        {
            double onClick = 0;
            List<double> totals = new();
            foreach (var effect in sequence.OfType<Effect>())
            {
                if (effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerAfterPrevious ||
                    effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnPageClick)
                {
                    // The first effect has nothing before it, so its offset stays 0.
                    if (totals.Count > 0)
                    {
                        onClick = totals.Max();
                    }
                }

                totals.Add(GetEffectShowTiming(effect) + onClick);
            }

            return totals.Count == 0
                ? 0
                : totals.Max();
        }

        /// <summary>
        /// Seconds for one effect, as delay plus duration times repeats: delay 0.5, duration 2 and
        /// 3 repeats give 6.5. An infinite duration adds nothing, a negative repeat count counts
        /// once, and a repeat count of 0 leaves only the delay.
        /// </summary>
        private double GetEffectShowTiming(Effect effect)
        {
            var repeatCount = effect.Timing.RepeatCount;
            var duration = effect.Timing.Duration;

            return effect.Timing.TriggerDelayTime +
                   (float.IsInfinity(duration) ? 0 : duration) * (repeatCount < 0 ? 1 : repeatCount);
        }

        #region UserSetting

        private void LoadUserSetting()
        {
            // A missing settings file falls back to a new UserSettings.
            var userSettings = SettingsHelper.GetJsonValue<UserSettings>(
                "Plugins", "ScaleTime.json") ?? new UserSettings();

            // Setting the ratio before the refresh means the first total is computed with the
            // saved ratio.
            ScaleRatio = userSettings.ScaleRatio;
        }

        private void SaveUserSetting()
        {
            SettingsHelper.SetJsonValue("Plugins", "ScaleTime.json",
                new UserSettings(ScaleRatio));
        }

        #endregion

        /// <summary>
        /// Returns true only when the value lay outside the range and was moved to the nearer
        /// bound; e.g. 70 with [0, 60] becomes 60. A NaN compares false both ways, so it passes
        /// through unchanged and returns false.
        /// </summary>
        private bool ClampValue(float minimum, float maximum, ref float value)
        {
            if (!(value > maximum) && !(value < minimum))
            {
                return false;
            }

            _logger.LogWarning($"Value out of range [{minimum}, {maximum}]: {value}, it will be clamped.");

            if (value > maximum)
            {
                value = maximum;
            }

            if (value < minimum)
            {
                value = minimum;
            }

            return true;
        }

        private async Task ApplyTimingAsync(BusyIndicatorDialogController controller)
        {
            controller.SetTitle(Resources.Message_Optimizing_presentation);
            controller.SetMessage(Resources.Message_Please_wait);

            var clamped = false;

            // The edits below begin a fresh undo entry in the host application.
            Application?.StartNewUndoEntry();

            controller.SetCancelable(true);

            // Apply has already returned on a null or empty list, so Slides is set here.
            var slides = Slides.ToList();
            var slideCount = slides.Count;
            for (var i = 0; i < slideCount; i++)
            {
                if (controller.IsCanceled)
                {
                    break;
                }

                var slide = slides[i];
                var application = Application;

                // Unlike the estimate, this scales the transition whether or not the slide has an
                // entry effect.
                if (application != null && (int)application.Version.ToNullableFloat() > 12)
                {
                    var transitionDuration = (float)(slide.SlideShowTransition.Duration * ScaleRatio);
                    ClampValue(0f, 60f, ref transitionDuration);
                    slide.SlideShowTransition.Duration = transitionDuration;
                }

                var timeLine = slide.TimeLine;

                foreach (var timing in timeLine.MainSequence.OfType<Effect>().Select(effect => effect.Timing))
                {
                    var duration = (float)(timing.Duration * ScaleRatio);
                    // Once set, the flag stays true; only duration clamps feed it, while clamps on
                    // transitions and delays are logged but not reported.
                    clamped = ClampValue(0f, 2147483f, ref duration) | clamped;
                    timing.Duration = duration;

                    var delay = (float)(timing.TriggerDelayTime * ScaleRatio);
                    ClampValue(0f, 65535f, ref delay);
                    timing.TriggerDelayTime = delay;
                }

                // Effects in interactive sequences are scaled as well, though they do not count
                // toward the estimated totals.
                foreach (var timing in timeLine.InteractiveSequences.OfType<Sequence>()
                             .SelectMany(sequence => sequence.OfType<Effect>(), (sequence, effect) => effect.Timing))
                {
                    var duration = (float)(timing.Duration * ScaleRatio);
                    clamped = ClampValue(0f, 2147483f, ref duration) | clamped;
                    timing.Duration = duration;

                    var delay = (float)(timing.TriggerDelayTime * ScaleRatio);
                    ClampValue(0f, 65535f, ref delay);
                    timing.TriggerDelayTime = delay;
                }

                var slideProgress = (i + 1d) / slideCount;
                controller.SetProgress(slideProgress);

                await Task.Delay(1);
            }

            // Reached after a cancel too: slides already changed stay scaled, the ratio is saved,
            // and the totals are reloaded from the edited slides.
            SaveUserSetting();
            RefreshCommand.Execute();

            if (clamped)
            {
                await this.ShowMessageAsyncEx("Scale Time",
                    "Some animation timings were out of range and have been clamped.",
                    MessageDialogStyle.Affirmative, null);
            }
        }
    }
}
