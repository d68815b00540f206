/*
 * Models the cleanup options for shrinking a presentation: animations, comments, invisible shapes,
 * custom layouts, speaker notes and shapes that lie off the slide. Each option derives from
 * CompressPresentationBase and works on one kind of element passed in generically. IsMatch decides
 * whether an element is affected, Count reports how many items it holds, and Clean removes them.
 * Callers go through TryClean, which logs and swallows failures so one bad element doesn't stop
 * the pass. TotalCount feeds a formatted CountString label for binding, and
 * CompressPresentationSettings persists the list of chosen kinds.
 */
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using garriTra.Helpers;
using garriTra.Helpers.SlideHelper;
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using garriTra.Models.Plugin;
using Newtonsoft.Json;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.CompressPresentation.Models {
    public class CompressPresentationAnimation : CompressPresentationBase {
        private readonly string countStringFormat = "{0} 动画";
        public override CompressPresentationKind Kind => CompressPresentationKind.Animation;
        protected override string CountStringFormat => countStringFormat;

        /// <summary>
        /// Both collections are walked from Count down to 1 because the indexes are 1-based and
        /// deleting an item shifts the ones after it.
        /// </summary>
        protected override void Clean<T>(T element) {
            if (!IsMatch(element)) return;
            var slide = (Slide) (object) element;
            var sequences = slide.TimeLine.InteractiveSequences;
            for (var i = sequences.Count; i >= 1; i--)
                DeleteObject(sequences[i]);

            var mainSequence = slide.TimeLine.MainSequence;
            for (var i = mainSequence.Count; i >= 1; i--)
                DeleteObject(mainSequence[i]);
        }

        /// <summary>
        /// Adds the effects in every interactive sequence to those in the main sequence; an element
        /// that isn't a Slide counts as 0.
        /// </summary>
        public override int Count<T>(T element) {
            if (!IsMatch(element)) return 0;
            var slide = (Slide) (object) element;
            return slide.TimeLine.InteractiveSequences.OfType<Sequence>().Sum(x => x.Count) +
                   slide.TimeLine.MainSequence.Count;
        }

        protected override bool IsMatch<T>(T element) {
            return element is Slide;
        }

        public CompressPresentationAnimation() : base() {
        }
    }

    [DataContract]
    public abstract class CompressPresentationBase : MvxNotifyPropertyChanged {
        private readonly ILogger _logger;
        private string countString;
        private bool isSelected;
        private int totalCount;
        private readonly ApplicationHelper.Version _version;

        /// <summary>
        /// Options default to PowerPoint2003; the invisible and off-slide options pass Wps instead.
        /// New options start selected.
        /// </summary>
        protected CompressPresentationBase(ApplicationHelper.Version version = ApplicationHelper.Version.PowerPoint2003) {
            isSelected = true;
            _version = version;
            // Resolved from the MvvmCross IoC container, so the container must be set up before
            // any option is created.
            _logger = Mvx.IoCProvider.Resolve<ILogger>();
            // The label is built here; the derived format fields are set by their initializers,
            // which run before this constructor.
            OnCountPropertyChanged();
        }

        [DataMember]
        public bool IsSelected {
            get => isSelected;
            set => SetProperty(ref isSelected, value, "CountString");
        }

        public ApplicationHelper.Version Version => _version;

        public string CountString {
            get => countString;
            set => SetProperty(ref countString, value, "CountString");
        }

        public int TotalCount {
            get => totalCount;
            set {
                // SetProperty returns false when the value is unchanged, so the label is only
                // rebuilt on a real change.
                if (!SetProperty(ref totalCount, value)) return;
                OnCountPropertyChanged();
            }
        }

        private void OnCountPropertyChanged() {
            // For example, TotalCount 5 with the format "{0} 批注" gives "5 批注".
            CountString = string.Format(CountStringFormat, TotalCount);
        }

        public abstract CompressPresentationKind Kind { get; }
        protected abstract string CountStringFormat { get; }
        /// <summary>
        /// Default counting treats each matching element as one item; the invisible-content and
        /// off-slide options rely on this.
        /// </summary>
        public virtual int Count<T>(T element) {
            return IsMatch(element) ? 1 : 0;
        }

        protected abstract void Clean<T>(T element);

        /// <summary>
        /// Calls Delete through dynamic late binding, so any object with a Delete method works. A
        /// failure is logged and not rethrown, so a cleanup loop goes on to the next item.
        /// </summary>
        protected void DeleteObject(object obj) {
            try {
                ((dynamic) obj).Delete();
            }
            catch (Exception e) {
                _logger.LogError(e, "DeleteObject - thrown exception");
            }
        }

        /// <summary>
        /// Entry point for cleaning. Any exception from Clean is logged and swallowed.
        /// </summary>
        public void TryClean<T>(T element) {
            try {
                Clean(element);
            }
            catch (Exception e) {
                _logger.LogError(e, $"TryClean - thrown exception");
            }
        }

        protected abstract bool IsMatch<T>(T element);
    }

    public class CompressPresentationComment : CompressPresentationBase {
        private readonly string countStringFormat = "{0} 批注";
        public override CompressPresentationKind Kind => CompressPresentationKind.Comment;
        protected override string CountStringFormat => countStringFormat;

        public override int Count<T>(T element) {
            return IsMatch(element) ? ((Slide) (object) element).Comments.Count : 0;
        }

        protected override void Clean<T>(T element) {
            if (!IsMatch(element)) return;
            var comments = ((Slide) (object) element).Comments;
            // Deletes from the last comment to the first so the remaining 1-based indexes stay
            // valid. Unlike the other options, this calls Delete directly and not through
            // DeleteObject.
            for (var i = comments.Count; i > 0; i--) comments[i].Delete();
        }

        protected override bool IsMatch<T>(T element) {
            return element is Slide;
        }

        public CompressPresentationComment() {
        }
    }

    public class CompressPresentationInvisibleContent : CompressPresentationBase {
        private readonly string countStringFormat = "{0} 无用占位";

        public CompressPresentationInvisibleContent() : base(ApplicationHelper.Version.Wps) {
        }

        public override CompressPresentationKind Kind => CompressPresentationKind.InvisibleContent;
        protected override string CountStringFormat => countStringFormat;

        protected override void Clean<T>(T element) {
            if (!IsMatch(element)) return;
            DeleteObject((Shape) (object) element);
        }

        protected override bool IsMatch<T>(T element) {
            var shape = element as Shape;
            // Only shapes whose Visible is msoFalse match; mixed or true states don't.
            return shape != null && shape.Visible == MsoTriState.msoFalse;
        }
    }

    public class CompressPresentationLayout : CompressPresentationBase {
        private readonly string countStringFormat = "{0} 版式";
        public override CompressPresentationKind Kind => CompressPresentationKind.Layout;
        protected override string CountStringFormat => countStringFormat;

        protected override void Clean<T>(T element) {
            if (!IsMatch(element)) return;
            var layout = (CustomLayout) (object) element;
            DeleteObject(layout);
        }

        /// <summary>
        /// Always returns 0, whatever element is passed, so layouts never add to a total even
        /// though Clean deletes a matching CustomLayout.
        /// </summary>
        public override int Count<T>(T element) {
            return 0;
        }

        protected override bool IsMatch<T>(T element) {
            return element is CustomLayout;
        }

        public CompressPresentationLayout() : base() {
        }
    }

    public class CompressPresentationNote : CompressPresentationBase {
        private readonly string countStringFormat = "{0} 备注";
        public override CompressPresentationKind Kind => CompressPresentationKind.Note;
        protected override string CountStringFormat => countStringFormat;

        protected override void Clean<T>(T element) {
            if (!IsMatch(element)) return;
            ((Slide) (object) element).SetNotes(string.Empty);
        }

        protected override bool IsMatch<T>(T element) {
            var slide = element as Slide;
            // If the element isn't a Slide, notes is null and IsMatch returns false.
            var notes = slide?.GetNotes();
            return !string.IsNullOrEmpty(notes);
        }

        public CompressPresentationNote() : base() {
        }
    }

    public class CompressPresentationOffSlideContent : CompressPresentationBase {
        private readonly IAddin _addin;
        /// <summary>
        /// Cached on first use from the active presentation's slide size. Rect.Empty marks it as
        /// not yet read.
        /// </summary>
        private Rect _slideRect;
        private readonly string countStringFormat = "{0} 幻灯片外";

        public CompressPresentationOffSlideContent(IAddin addin) : base(ApplicationHelper.Version.Wps) {
            _addin = addin;
            _slideRect = Rect.Empty;
        }

        public override CompressPresentationKind Kind => CompressPresentationKind.OffSlideContent;
        protected override string CountStringFormat => countStringFormat;

        protected override void Clean<T>(T element) {
            if (!IsMatch(element)) return;
            DeleteObject((Shape) (object) element);
        }

        private bool ContentOnSlide(Shape shape) {
            if (_slideRect.IsEmpty) {
                var size = _addin.Application.ActivePresentation.GetSlideSize();
                // A Rect built from a Size has its origin at 0,0 and covers the whole slide.
                _slideRect = new Rect(size);
            }

            var visible = shape.Visible;
            // The shape is made visible while its position and size are read. The saved state is
            // then restored whether or not it changed.
            if (visible == MsoTriState.msoFalse)
                shape.Visible = MsoTriState.msoTrue;

            var rect = new Rect(shape.Left, shape.Top, shape.Width, shape.Height);
            var num = _slideRect.Contains(rect);
            shape.Visible = visible;
            // Matches when the shape isn't fully inside the slide. For a 960x540 slide, a shape at
            // Left 900 with Width 100 ends at 1000, so it isn't contained and it matches.
            return !num;
        }

        protected override bool IsMatch<T>(T element) {
            var shape = element as Shape;
            return shape != null && ContentOnSlide(shape);
        }
    }

    [DataContract]
    public class CompressPresentationSettings {
        /// <summary>
        /// Delegates with null, so Kinds starts as an empty list.
        /// </summary>
        public CompressPresentationSettings() : this(null) {
        }

        /// <summary>
        /// Newtonsoft uses this when deserializing. A missing or null list becomes an empty one, so
        /// Kinds is never null after construction.
        /// </summary>
        [JsonConstructor]
        public CompressPresentationSettings(List<CompressPresentationKind> kinds) {
            Kinds = kinds ?? new List<CompressPresentationKind>();
        }

        [DataMember]
        public List<CompressPresentationKind> Kinds { get; set; }
    }
}
