/*
 * Estimates how long the current presentation's slide transitions and main animation sequences
 * take, then multiplies those timings by a user-chosen ratio. InitializeViewModel builds a
 * per-slide duration table keyed by SlideID, shown behind a progress dialog. The Slides and
 * ScaleRatio setters then refresh two formatted strings from that table: the current total and the
 * scaled preview. ApplyCommand rewrites transition and effect timings in place for every slide in
 * Slides and then stores the ratio in user settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.Animations.Models.Tween;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Controls.Properties;

namespace garriTra.Plugins.Animations.ViewModels.ScaleTime
{
    public partial class ScaleTimeViewModel : MetroFuncWindowModel
    {
        #region Constructors & Destructor

        /// <summary>
        /// Passes a null coordinator to the other constructor overload; the cast picks that
        /// overload.
        /// </summary>
        public ScaleTimeViewModel()
            : this((IDialogCoordinator)null)
        {
        }

        #endregion // Constructors & Destructor

        #region Properties

        /// <summary>
        /// Fixed bounds and steps for the ratio editor: the ratio ranges from 0.001 to 4 and moves
        /// in steps of 0.001, matching the three-decimal format.
        /// </summary>
        public double Interval
        {
            get { return 0.001; }
        }
        
        public double ScaleMaximum
        {
            get { return 4; }
        }
        
        public double ScaleMinimum
        {
            get { return 0.001; }
        }
        
        public string StringFormat
        {
            get { return "0.000"; }
        }

        public double SliderLargeChange
        {
            get { return 0.01; }
        }
        
        public double SliderSmallChange
        {
            get { return 0.001; }
        }

        public IEnumerable<Slide> Slides
        {
            get { return _slides; }
            // The duration table is filled asynchronously by InitializeViewModel and may still be
            // null here; in that case the strings keep their previous values. Example: a 10 s
            // total with ratio 0.5 gives a preview of 5 s.
            set
            {
                if (Set(() => Slides, ref _slides, value))
                {
                    if (_slides != null && _slideDurations != null)
                    {
                        var slideDurationsSum = GetSlideDurationsSum();
                        var slideDurationsSumTimeSpan = TimeSpan.FromSeconds(slideDurationsSum);
                        SlideDurationsSumString = slideDurationsSumTimeSpan.ToString(TimeFormat);

                        var slideDurationsPreviewTimeSpan = TimeSpan.FromSeconds(slideDurationsSum * ScaleRatio);
                        SlideDurationsPreviewString = slideDurationsPreviewTimeSpan.ToString(TimeFormat);
                    }

                    ApplyCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string SlideDurationsSumString
        {
            get { return _slideDurationsSumString; }
            set { Set(() => SlideDurationsSumString, ref _slideDurationsSumString, value); }
        }

        public double ScaleRatio
        {
            get { return _scaleRatio; }
            // Only the preview string changes with the ratio; the unscaled total depends on the
            // slides alone.
            set
            {
                if (Set(() => ScaleRatio, ref _scaleRatio, value))
                {
                    var slideDurationsPreviewTimeSpan = TimeSpan.FromSeconds(GetSlideDurationsSum() * value);
                    SlideDurationsPreviewString = slideDurationsPreviewTimeSpan.ToString(TimeFormat);
                }
            }
        }

        public string SlideDurationsPreviewString
        {
            get { return _slideDurationsPreviewString; }
            set { Set(() => SlideDurationsPreviewString, ref _slideDurationsPreviewString, value); }
        }

        #endregion // Properties

        #region Commands

        public RelayCommand ApplyCommand
        {
            get { return _applyCommand ?? (_applyCommand = new RelayCommand(ExecuteApplyCommand, CanExecuteApplyCommand)); }
        }

        #endregion // Commands

        #region Methods

        /// <summary>
        /// A missing settings object keeps the current ratio; if loading throws, the stored entry
        /// is cleared so the bad data is not read again.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                var scaleTimeSettings = SettingsHelper.LoadSettings<ScaleTimeUserSettings>(Properties.Settings.Default, "ScaleTimeSettings", false);
                if (scaleTimeSettings == null)
                {
                    return;
                }

                ScaleRatio = scaleTimeSettings.ScaleRatio;
            }
            catch (Exception)
            {
                Properties.Settings.Default.ScaleTimeSettings = null;
            }
        }

        private void SaveSettings()
        {
            // Stores the ratio and also keeps the saved object in the ScaleTimeUserSettings
            // property.
            SettingsHelper.SaveSettings(Properties.Settings.Default, "ScaleTimeSettings", ScaleTimeUserSettings = new ScaleTimeUserSettings
            {
                ScaleRatio = ScaleRatio
            }, false);
        }

        private double GetSlideDurationsSum()
        {
            // A slide with no entry in the table counts as 0 seconds, as happens when loading was
            // canceled before reaching it.
            return _slides.Select(slide => _slideDurations.ContainsKey(slide.SlideID) ? _slideDurations[slide.SlideID] : 0).Sum();
        }

        public override async void InitializeViewModel(Application application)
        {
            // The table is awaited before base initialization runs.
            _slideDurations = await GenerateSlideDurationsAsync(application.ActivePresentation.Slides.Cast<Slide>());

            base.InitializeViewModel(application);
        }

        private async void ExecuteApplyCommand()
        {
            if (Slides == null)
            {
                return;
            }

            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, this, Resources.Applying, Resources.PleaseBePatient, controller =>
            {
                // Works on a snapshot of Slides; canceling stops at the next slide, and slides
                // already processed keep their scaled timings.
                var slideList = Slides.ToList();
                var slidesCount = slideList.Count;

                for (var i = 0; i < slidesCount; ++i)
                {
                    var slide = slideList[i];
                    if (controller.IsCanceled)
                    {
                        break;
                    }

                    // The transition duration is scaled whether or not the slide has an entry
                    // effect, while the estimate only counts it when an effect is set.
                    slide.SlideShowTransition.Duration = (float)(slide.SlideShowTransition.Duration * ScaleRatio);

                    var timeLine = slide.TimeLine;
                    foreach (var timing in timeLine.MainSequence.Cast<Effect>().Select(effect => effect.Timing))
                    {
                        timing.Duration = (float)(timing.Duration * ScaleRatio);
                        timing.TriggerDelayTime = (float)(timing.TriggerDelayTime * ScaleRatio);
                    }

                    // Interactive (triggered) sequences are scaled as well, although they are left
                    // out of the duration estimate; RepeatCount is never changed.
                    foreach (var timing in timeLine.InteractiveSequences.Cast<Sequence>().SelectMany(sequence => sequence.Cast<Effect>(), (sequence, effect) => effect.Timing))
                    {
                        timing.Duration = (float)(timing.Duration * ScaleRatio);
                        timing.TriggerDelayTime = (float)(timing.TriggerDelayTime * ScaleRatio);
                    }

                    controller.SetProgress((i + 1.0) / slidesCount);
                }

                // Runs after the loop, so the ratio is saved even after a cancel.
                SaveSettings();
            }, "apply scale time error");
        }

        private bool CanExecuteApplyCommand()
        {
            return Slides != null && Slides.Any();
        }

        /// <summary>
        /// Returns null for a null or empty input. After a cancel, it returns a partial table that
        /// holds only the slides processed so far.
        /// </summary>
        private async Task<Dictionary<int, double>> GenerateSlideDurationsAsync(IEnumerable<Slide> slides)
        {
            var slideList = slides?.ToList();
            if (slideList == null || !slideList.Any())
            {
                return null;
            }

            var slideDurationDictionary = await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, this, Resources.Loading, Resources.PleaseBePatient, controller =>
            {
                var result = new Dictionary<int, double>();

                var slidesCount = slideList.Count;
                for (var i = 0; i < slidesCount; ++i)
                {
                    if (controller.IsCanceled)
                    {
                        break;
                    }

                    var slide = slideList[i];
                    var slideDuration = 0d;

                    // A transition only adds time when an entry effect is set.
                    if (slide.SlideShowTransition.EntryEffect != Microsoft.Office.Interop.PowerPoint.PpEntryEffect.ppEffectNone)
                    {
                        slideDuration += slide.SlideShowTransition.Duration;
                    }

                    // Only the main sequence counts toward a slide's time.
                    slideDuration += GenerateSequenceTime(slide.TimeLine.MainSequence);

                    result.Add(slide.SlideID, slideDuration);

                    controller.SetProgress((i + 1.0) / slidesCount);
                }

                return result;
            }, "error to get slide durations");

            return slideDurationDictionary;
        }

        /// <summary>
        /// Effects triggered after the previous one or on click start at the latest end time seen
        /// so far; effects started with the previous one reuse the start point of the effect before
        /// them. Example: a click effect with delay 0 and duration 2 ends at 2. A with-previous
        /// effect with delay 1 and duration 1 also ends at 2. An after-previous effect with
        /// duration 3 then starts at 2 and ends at 5, so the sequence lasts 5 s.
        /// </summary>
        private double GenerateSequenceTime(Sequence sequence)
        {
            var preEffectEndTime = 0d;
            var effectEndTimeList = new List<double>();
            foreach (var effect in sequence.Cast<Effect>())
            {
                if (effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerAfterPrevious || effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnPageClick)
                {
                    // 前一个对象结束
                    if (effectEndTimeList.Count > 0)
                    {
                        preEffectEndTime = effectEndTimeList.Max();
                    }
                }

                effectEndTimeList.Add(GenerateEffectEndTime(effect) + preEffectEndTime);
            }

            // An empty sequence lasts 0.
            return effectEndTimeList.Count > 0 ? effectEndTimeList.Max() : 0;
        }

        private double GenerateEffectEndTime(Effect effect)
        {
            // The delay is counted once and the duration once per repeat: a delay of 0.5, duration
            // 1 and repeat count 3 end at 3.5.
            return effect.Timing.TriggerDelayTime + effect.Timing.Duration * effect.Timing.RepeatCount;
        }

        #endregion // Methods
    }
}
