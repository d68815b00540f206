/*
 * Scales the animation and transition timing of PowerPoint slides by one ratio and previews the
 * resulting running time. InitializeViewModel loads the saved ratio and starts RefreshCommand. The
 * refresh builds a per-slide duration cache for the active presentation, keyed by SlideID.
 * UpdateDurations then sums that cache over the current Slides and shows the source total and the
 * preview (total × ScaleRatio) on the main thread. ApplyCommand multiplies transition durations,
 * effect durations and trigger delays by the ratio under one undo entry, clamps out-of-range
 * values, saves the ratio and refreshes again.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.ScaleTime.Properties;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Interop;
using Task = System.Threading.Tasks.Task;

namespace garriTra.Plugins.ScaleTime.ViewModels
{
    public class ScaleTimeViewModel : MetroFuncDialogModel
    {
        #region Field

        private readonly IMvxLog log;
        private IMvxCommand applyCommand;
        private IMvxCommand refreshCommand;
        private double scaleRatio;
        /// <summary>
        /// Seconds per slide, keyed by SlideID. It stays null until the first refresh completes,
        /// and each refresh replaces the whole dictionary.
        /// </summary>
        private Dictionary<int, double> slideDurationsCache;
        private TimeSpan slideDurationsPreview = TimeSpan.Zero;
        private string slideDurationsPreviewString;
        private TimeSpan slideDurationsSource = TimeSpan.Zero;
        private string slideDurationsSourceString;
        /// <summary>
        /// The slides to scale. Their totals come from the cache, and a slide whose ID is not
        /// cached counts as zero.
        /// </summary>
        private List<Slide> slides;
        /// <summary>
        /// Step, bounds and three-decimal display format for the ratio, exposed read-only for
        /// binding.
        /// </summary>
        private readonly double scaleIntervalPrivate = 0.001;
        private readonly double scaleMaximumPrivate = 4d;
        private readonly double scaleMinimumPrivate = 0.001;
        private readonly string scaleStringFormatPrivate = "{0:0.000}";

        #endregion

        #region Ctor

        public ScaleTimeViewModel(IMvxLog log) : base()
        {
            this.log = log;
            Header = Plugins.ScaleTime.Properties.Resources.RibbonButtonScaleTime_Label;
        }

        #endregion

        #region Presntation

        public double ScaleInterval => this.scaleIntervalPrivate;

        public double ScaleMaximum => this.scaleMaximumPrivate;

        public double ScaleMinimum => this.scaleMinimumPrivate;

        public string ScaleStringFormat => this.scaleStringFormatPrivate;

        public List<Slide> Slides
        {
            get => this.slides;
            set
            {
                if (!SetProperty(ref this.slides, value))
                {
                    return;
                }

                UpdateDurations();
            }
        }

        public TimeSpan SlideDurationsSource
        {
            get => this.slideDurationsSource;
            private set
            {
                SetProperty(ref this.slideDurationsSource, value);
                // Hours are floored from TotalHours so they do not wrap at a day. For example,
                // 90061.25 s gives TotalHours 25.017, minutes 1, seconds 1 and milliseconds 250,
                // which displays as "25:01:01.250".
                SlideDurationsSourceString =
                    $"{Math.Floor(value.TotalHours):0}:{value.Minutes:00}:{value.Seconds:00}.{value.Milliseconds:000}";
            }
        }

        public TimeSpan SlideDurationsPreview
        {
            get => this.slideDurationsPreview;
            private set
            {
                SetProperty(ref this.slideDurationsPreview, value);
                SlideDurationsPreviewString =
                    $"{Math.Floor(value.TotalHours):0}:{value.Minutes:00}:{value.Seconds:00}.{value.Milliseconds:000}";
            }
        }

        public string SlideDurationsSourceString
        {
            get => this.slideDurationsSourceString;
            private set => SetProperty(ref this.slideDurationsSourceString, value);
        }

        public string SlideDurationsPreviewString
        {
            get => this.slideDurationsPreviewString;
            private set => SetProperty(ref this.slideDurationsPreviewString, value);
        }

        public double ScaleRatio
        {
            get => this.scaleRatio;
            set
            {
                // Nothing is recomputed when the value is unchanged. Before the first refresh the
                // cache is null, so the preview is left for UpdateDurations to set later.
                if (!SetProperty(ref this.scaleRatio, value))
                {
                    return;
                }

                if (this.slideDurationsCache is null)
                {
                    return;
                }

                var slideDurationsSource = _GetCacheSlideDurations();
                // For example, cached slide times summing to 12.5 s with a ratio of 0.8 give a 10
                // s preview.
                SlideDurationsPreview = TimeSpan.FromSeconds(slideDurationsSource * value);
            }
        }

        /// <summary>
        /// CanApply is only re-evaluated when UpdateDurations raises RaiseCanExecuteChanged after
        /// recomputing the totals.
        /// </summary>
        public IMvxCommand ApplyCommand => this.applyCommand ?? (this.applyCommand = new MvxAsyncCommand(_SetDurationsAsync, CanApply));

        public IMvxCommand RefreshCommand =>
            this.refreshCommand ?? (this.refreshCommand = new MvxAsyncCommand(_RefreshAsync));

        #endregion

        #region Method

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            _LoadSettings();
            // The async refresh is started here but not awaited, so it finishes after this method
            // returns.
            RefreshCommand.Execute();
        }

        #endregion

        #region Private Method

        private async Task _RefreshAsync()
        {
            // The cache must be rebuilt before the totals, because UpdateDurations reads from it.
            await _UpdateDurationCaches();
            UpdateDurations();
        }

        private async Task _SetDurationsAsync()
        {
            if (Slides is null || !Slides.Any())
            {
                return;
            }

            // Try receives UpdateDurationsAsync as the delegate that is given the busy-dialog
            // controller, along with the failure text.
            await this.Try(UpdateDurationsAsync, "fail to apply scale time");
        }

        private bool CanApply()
        {
            // A selection whose cached total is zero cannot be applied. This covers slides with no
            // timing as well as slides missing from the cache.
            return Slides != null && Slides.Any() && slideDurationsCache != null && _GetCacheSlideDurations() > 0;
        }

        private void UpdateDurations()
        {
            if (this.slides is null || this.slideDurationsCache is null)
            {
                return;
            }

            void updateUi()
            {
                var sourceDuration = _GetCacheSlideDurations();

                var slideDurationsSource = TimeSpan.FromSeconds(sourceDuration);
                var slideDurationsPreview =
                    TimeSpan.FromSeconds(sourceDuration * ScaleRatio);
                SlideDurationsSource = slideDurationsSource;
                SlideDurationsPreview = slideDurationsPreview;

                ApplyCommand.RaiseCanExecuteChanged();
            }

            // The property setters and the CanExecute notification run on the main thread, and the
            // returned task is not awaited.
            InvokeOnMainThreadAsync(updateUi);
        }

        private double _GetCacheSlideDurations()
        {
            // Slides added after the last refresh are not in the cache and therefore contribute 0.
            return this.slides.Sum(r =>
                this.slideDurationsCache.TryGetValue(r.SlideID, out var duration) ? duration : 0);
        }

        private async Task _UpdateDurationCaches()
        {
            // With no active presentation, or one with no slides, the cache keeps its previous
            // contents, which may still be null.
            var presentation = ActivePresentation;
            if (presentation is null)
            {
                return;
            }

            var presentationSlides = presentation.Slides.OfType<Slide>().ToList();
            if (!presentationSlides.Any())
            {
                return;
            }

            // On cancellation the loop breaks and the partly filled dictionary is still stored, so
            // slides that were not reached sum as zero.
            await this.Try(async controller =>
            {
                controller.SetTitle(Theme.Extensions.Properties.Resources.Loading);
                controller.SetMessage(Theme.Extensions.Properties.Resources.PleaseBePatient);

                var durationsCache = new Dictionary<int, double>();
                var slidesCount = presentationSlides.Count;

                for (var i = 0; i < slidesCount; i++)
                {
                    if (controller.IsCanceled)
                    {
                        break;
                    }

                    var slide = presentationSlides[i];
                    double total = 0;

                    // The transition time is counted only when an entry effect is set and the host
                    // is newer than PowerPoint 2007. This matches the apply step, which scales
                    // transitions only on those versions.
                    if (slide.SlideShowTransition.EntryEffect != PpEntryEffect.ppEffectNone &&
                        this.Application.GetVersion() > garriTra.Helpers.ApplicationHelper.Version.PowerPoint2007)
                        total += slide.SlideShowTransition.Duration;
                    total += _CalculateSequenceLongestDuration(slide.TimeLine.MainSequence);

                    durationsCache.Add(slide.SlideID, total);
                    controller.SetProgress((i + 1d) / slidesCount);

                    // Yields between slides so that progress updates and cancellation can be
                    // observed.
                    await Task.Delay(1);
                }

                this.slideDurationsCache = durationsCache;
            }, "fail to generate slide durations");
        }

        private double _CalculateSequenceLongestDuration(Sequence sequence)
        {
            // The time at which the current click or after-previous group begins.
            double start = 0;
            var durations = new List<double>(); //持续时间列表，存储所有独立动画片段的持续时间

            foreach (var effect in sequence.OfType<Effect>())
            {
                //动画切换效果判断
                if (effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnPageClick ||
                    effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerAfterPrevious)
                {
                    if (durations.Count > 0)
                    {
                        start = durations.Max(); //更新开始时间
                    }
                }

                durations.Add(this._CalculateEffectDuration(effect) + start); //记录并累加动画持续时间
            }

            // An empty sequence yields 0.
            return durations.Count == 0 ? 0 : durations.Max();
        }


        private double _CalculateEffectDuration(Effect effect)
        {
            //持续时间 (触发延迟(起始延迟) + 单次时长 * 重复次数)

            var repeatCount = effect.Timing.RepeatCount;
            var duration = effect.Timing.Duration;

            // An infinite duration counts as 0 and a negative repeat count as 1. For example, a
            // 0.5 s delay with a 2 s duration repeated 3 times gives 6.5 s.
            return effect.Timing.TriggerDelayTime +
                   (float.IsInfinity(duration) ? 0 : duration) * (repeatCount < 0 ? 1 : repeatCount);
        }

        private void _LoadSettings()
        {
            var setting = SettingsHelper.LoadJsonSetting<UserSettings>(Plugins.ScaleTime.Properties.Settings.Default,
                nameof(Plugins.ScaleTime.Properties.Settings.ScaleTimeSettings));
            // Setting the property also refreshes the preview if the cache is already loaded.
            ScaleRatio = setting.ScaleRatio;
        }

        private void _SaveSettings()
        {
            var setting = new UserSettings(ScaleRatio);
            SettingsHelper.SaveJsonSetting(Plugins.ScaleTime.Properties.Settings.Default,
                nameof(Plugins.ScaleTime.Properties.Settings.ScaleTimeSettings), setting);
        }

        /// <summary>
        /// Returns true only when the value was outside the range and has been clamped to the
        /// nearer bound. Returns false when the value is left unchanged.
        /// </summary>
        private bool _ValidValueRange(float minValue, float maxValue, ref float currentValue)
        {
            if (!(currentValue > maxValue) && !(currentValue < minValue))
            {
                return false;
            }

            this.log.Warn($"out range {minValue}-{maxValue},currentValue {currentValue}");

            if (currentValue > maxValue)
            {
                currentValue = maxValue;
            }

            if (currentValue < minValue)
            {
                currentValue = minValue;
            }

            return true;
        }

        private async Task UpdateDurationsAsync(BusyIndicatorDialogController controller)
        {
            controller.SetTitle(Theme.Extensions.Properties.Resources.Applying);
            controller.SetMessage(Theme.Extensions.Properties.Resources.PleaseBePatient);

            var isDurationError = false;
            // A single undo entry lets one undo revert the whole scaling.
            this.Application.NewUndoEntry();
            // Cancelling mid-way leaves the slides already processed scaled, and the settings save
            // and refresh below still run.
            controller.SetCancelable(true);

            var slideList = this.Slides.ToList();
            var slidesCount = slideList.Count;

            for (var i = 0; i < slidesCount; i++)
            {
                if (controller.IsCanceled)
                {
                    break;
                }

                var slide = slideList[i];
                
                
                if (this.Application.GetVersion() > garriTra.Helpers.ApplicationHelper.Version.PowerPoint2007)
                {
                    var newTransitionDuration = (float)(slide.SlideShowTransition.Duration * this.ScaleRatio);
                    // Transition duration is clamped to 0–60 s silently, because the return value
                    // is ignored.
                    this._ValidValueRange(0, 60, ref newTransitionDuration);
                    slide.SlideShowTransition.Duration = newTransitionDuration;
                }

                var timeLine = slide.TimeLine;
                foreach (var timing in from effect in timeLine.MainSequence.OfType<Effect>()
                         select effect.Timing)
                {
                    var newDuration = (float)(timing.Duration * this.ScaleRatio);
                    // Only clamped effect durations set the error flag, while clamped trigger
                    // delays are silent. For example, 2,000,000 × 4 = 8,000,000 exceeds 2147483,
                    // so it is clamped and the message is shown.
                    isDurationError |= this._ValidValueRange(0, 2147483, ref newDuration);
                    timing.Duration = newDuration;

                    var newTriggerDelayTime = (float)(timing.TriggerDelayTime * this.ScaleRatio);
                    this._ValidValueRange(0, ushort.MaxValue, ref newTriggerDelayTime);
                    timing.TriggerDelayTime = newTriggerDelayTime;
                }

                // Interactive trigger sequences are scaled the same way, although the cached
                // totals count only the main sequence.
                foreach (var timing in from sequence in timeLine.InteractiveSequences.OfType<Sequence>()
                         from effect in sequence.OfType<Effect>()
                         select effect.Timing)
                {
                    var newDuration = (float)(timing.Duration * this.ScaleRatio);
                    isDurationError |= this._ValidValueRange(0, 2147483, ref newDuration);
                    timing.Duration = newDuration;

                    var newTriggerDelayTime = (float)(timing.TriggerDelayTime * this.ScaleRatio);
                    this._ValidValueRange(0, ushort.MaxValue, ref newTriggerDelayTime);
                    timing.TriggerDelayTime = newTriggerDelayTime;
                }

                controller.SetProgress((i + 1d) / slidesCount);

                await Task.Delay(1);
            }

            _SaveSettings();
            // Rebuilds the cache from the modified presentation so the source total shows the new
            // timings. It is not awaited.
            RefreshCommand.Execute();

            if (!isDurationError)
            {
                return;
            }

            // The error message is shown only after the settings have been saved and the refresh
            // has started.
            await this.ShowMessageAsyncEx(Theme.Extensions.Properties.Resources.Error,
                Plugins.ScaleTime.Properties.Resources.ScaleTime_DurationError);
        }

        #endregion
    }
}
