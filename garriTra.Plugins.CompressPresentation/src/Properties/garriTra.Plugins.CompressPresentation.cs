/*
 * Defines the localized resource accessors, the stored settings and the models behind a feature
 * that strips content from a PowerPoint presentation. Each CompressPresentationBase subclass
 * handles one kind of content: slide comments, animations, hidden shapes, custom layouts, speaker
 * notes, or shapes outside the slide area. Each one decides through IsMatch whether a given slide,
 * shape or layout belongs to it, counts it with Count, and removes it with Clean. TryClean wraps
 * Clean so that failures are logged rather than thrown, and most removals go through DeleteObject,
 * which calls Delete by name. CompressPresentationSettings, UserSettings and UiSettings carry the
 * selected kinds and image options, and their JSON constructors fill in defaults for missing
 * parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Runtime.Serialization;
using System.Windows;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.SlideHelper;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.CompressPresentation.Properties {

        /// <summary>
        ///   A strongly-typed resource class, for looking up localized strings, etc.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public class Resources {
            
            /// <summary>
            /// Cached manager, created on the first read of ResourceManager and reused on every
            /// later read.
            /// </summary>
            private static global::System.Resources.ResourceManager resourceMan;
            
            /// <summary>
            /// Culture passed to every lookup; while it stays null, ResourceManager resolves
            /// strings with the current thread's UI culture.
            /// </summary>
            private static global::System.Globalization.CultureInfo resourceCulture;
            
            [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            internal Resources() {
            }
            
            /// <summary>
            ///   返回此类使用的缓存的 ResourceManager 实例。
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            public static global::System.Resources.ResourceManager ResourceManager {
                get {
                    // Lazy creation: the manager is built from the embedded resource base name and
                    // this assembly only while the field is still null, so later reads return the
                    // same instance.
                    if (object.ReferenceEquals(resourceMan, null)) {
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.CompressPresentation.Properties.Resources", typeof(Resources).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }
            
            /// <summary>
            ///   使用此强类型资源类，为所有资源查找
            ///   重写当前线程的 CurrentUICulture 属性。
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            public static global::System.Globalization.CultureInfo Culture {
                get {
                    return resourceCulture;
                }
                set {
                    // Setting this affects every later lookup through the properties below, since
                    // each one passes resourceCulture.
                    resourceCulture = value;
                }
            }
            
            /// <summary>
            /// Each string property below looks up its key by name on every read, so a culture
            /// change takes effect on the next read, and a key absent from the resources yields
            /// null rather than an exception.
            /// </summary>
            public static string CompressPresentation_AdvancedOptions {
                get {
                    return ResourceManager.GetString("CompressPresentation_AdvancedOptions", resourceCulture);
                }
            }
            
            public static string CompressPresentation_AnimationCount {
                get {
                    return ResourceManager.GetString("CompressPresentation_AnimationCount", resourceCulture);
                }
            }
            
            public static string CompressPresentation_CheckHeader {
                get {
                    return ResourceManager.GetString("CompressPresentation_CheckHeader", resourceCulture);
                }
            }
            
            public static string CompressPresentation_CommentCount {
                get {
                    return ResourceManager.GetString("CompressPresentation_CommentCount", resourceCulture);
                }
            }
            
            public static string CompressPresentation_Compressing {
                get {
                    return ResourceManager.GetString("CompressPresentation_Compressing", resourceCulture);
                }
            }
            
            public static string CompressPresentation_CompressResultFormat {
                get {
                    return ResourceManager.GetString("CompressPresentation_CompressResultFormat", resourceCulture);
                }
            }
            
            public static string CompressPresentation_CompressSuccessfully {
                get {
                    return ResourceManager.GetString("CompressPresentation_CompressSuccessfully", resourceCulture);
                }
            }
            
            public static string CompressPresentation_CountHeader {
                get {
                    return ResourceManager.GetString("CompressPresentation_CountHeader", resourceCulture);
                }
            }
            
            public static string CompressPresentation_DefaultFileName {
                get {
                    return ResourceManager.GetString("CompressPresentation_DefaultFileName", resourceCulture);
                }
            }
            
            public static string CompressPresentation_Delete {
                get {
                    return ResourceManager.GetString("CompressPresentation_Delete", resourceCulture);
                }
            }
            
            public static string CompressPresentation_EmptyDescription {
                get {
                    return ResourceManager.GetString("CompressPresentation_EmptyDescription", resourceCulture);
                }
            }
            
            public static string CompressPresentation_EmptyTitle {
                get {
                    return ResourceManager.GetString("CompressPresentation_EmptyTitle", resourceCulture);
                }
            }
            
            public static string CompressPresentation_GifColors {
                get {
                    return ResourceManager.GetString("CompressPresentation_GifColors", resourceCulture);
                }
            }
            
            public static string CompressPresentation_GifOptimizationLevel {
                get {
                    return ResourceManager.GetString("CompressPresentation_GifOptimizationLevel", resourceCulture);
                }
            }
            
            public static string CompressPresentation_ImageCompression {
                get {
                    return ResourceManager.GetString("CompressPresentation_ImageCompression", resourceCulture);
                }
            }
            
            public static string CompressPresentation_ImageQuality {
                get {
                    return ResourceManager.GetString("CompressPresentation_ImageQuality", resourceCulture);
                }
            }
            
            public static string CompressPresentation_InvisibleContentCount {
                get {
                    return ResourceManager.GetString("CompressPresentation_InvisibleContentCount", resourceCulture);
                }
            }
            
            public static string CompressPresentation_LabelHeader {
                get {
                    return ResourceManager.GetString("CompressPresentation_LabelHeader", resourceCulture);
                }
            }
            
            public static string CompressPresentation_LayoutCount {
                get {
                    return ResourceManager.GetString("CompressPresentation_LayoutCount", resourceCulture);
                }
            }
            
            public static string CompressPresentation_NormalCompression {
                get {
                    return ResourceManager.GetString("CompressPresentation_NormalCompression", resourceCulture);
                }
            }
            
            public static string CompressPresentation_NotesCount {
                get {
                    return ResourceManager.GetString("CompressPresentation_NotesCount", resourceCulture);
                }
            }
            
            public static string CompressPresentation_OffSlideContentCount {
                get {
                    return ResourceManager.GetString("CompressPresentation_OffSlideContentCount", resourceCulture);
                }
            }
            
            public static string CompressPresentation_PngOptimizationLevel {
                get {
                    return ResourceManager.GetString("CompressPresentation_PngOptimizationLevel", resourceCulture);
                }
            }
            
            public static string CompressPresentation_Restart {
                get {
                    return ResourceManager.GetString("CompressPresentation_Restart", resourceCulture);
                }
            }
            
            public static string CompressPresentation_Tooltip {
                get {
                    return ResourceManager.GetString("CompressPresentation_Tooltip", resourceCulture);
                }
            }
            
            public static string CompressPresentationKind_Animation {
                get {
                    return ResourceManager.GetString("CompressPresentationKind_Animation", resourceCulture);
                }
            }
            
            public static string CompressPresentationKind_Comment {
                get {
                    return ResourceManager.GetString("CompressPresentationKind_Comment", resourceCulture);
                }
            }
            
            public static string CompressPresentationKind_InvisibleContent {
                get {
                    return ResourceManager.GetString("CompressPresentationKind_InvisibleContent", resourceCulture);
                }
            }
            
            public static string CompressPresentationKind_Layout {
                get {
                    return ResourceManager.GetString("CompressPresentationKind_Layout", resourceCulture);
                }
            }
            
            public static string CompressPresentationKind_Note {
                get {
                    return ResourceManager.GetString("CompressPresentationKind_Note", resourceCulture);
                }
            }
            
            public static string CompressPresentationKind_OffSlideContent {
                get {
                    return ResourceManager.GetString("CompressPresentationKind_OffSlideContent", resourceCulture);
                }
            }
            
            public static System.Drawing.Bitmap RibbonButtonCompressPresentation_Image {
                get {
                    // GetObject returns the stored object, which is then cast to Bitmap; a missing
                    // entry comes back as null and passes through the cast unchanged.
                    object obj = ResourceManager.GetObject("RibbonButtonCompressPresentation_Image", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            public static string RibbonButtonCompressPresentation_Label {
                get {
                    return ResourceManager.GetString("RibbonButtonCompressPresentation_Label", resourceCulture);
                }
            }
        }
    }

namespace garriTra.Plugins.CompressPresentation.Properties {
    /// <summary>
    /// Application settings class whose values are stored through the LocalSettingsProvider that
    /// the attribute below names.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.1.0.0")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::garriTra.Helpers.SettingsHelper.LocalSettingsProvider))]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        /// <summary>
        /// One shared instance wrapped by ApplicationSettingsBase.Synchronized, so every use of
        /// Default goes through the synchronized settings object.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        /// <summary>
        /// User-scoped string setting whose declared default is an empty string.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string CompressPresentationSettings {
            get {
                // The indexer returns object, so this cast expects the stored value to be a string
                // or null.
                return ((string)(this["CompressPresentationSettings"]));
            }
            set {
                this["CompressPresentationSettings"] = value;
            }
        }
    }
}
namespace garriTra.Plugins.CompressPresentation.Models {
    /// <summary>
    /// Counts and deletes the comments attached to a slide; Count and Clean both ignore any element
    /// that is not a slide.
    /// </summary>
    public class CompressPresentationComment : CompressPresentationBase {
        private readonly CompressPresentationKind kind =
            CompressPresentationKind.Comment;
        private readonly string countStringFormat =
            Properties.Resources.CompressPresentation_CommentCount;
        public CompressPresentationComment(IMvxLog log) : base(log) {
        }
        public override CompressPresentationKind Kind => this.kind;
        public override string CountStringFormat => this.countStringFormat;
        public override int Count<T>(T element) {
            if(this.IsMatch(element)) {
                // Unlike the base rule of one per match, a slide counts once for each of its
                // comments; for example, a slide with three comments adds 3.
                return ((PowerPoint.Slide)(object)element).Comments.Count;
            }
            return 0;
        }
        internal override void Clean<T>(T element) {
            if(!this.IsMatch(element)) {
                return;
            }
            PowerPoint.Comments comments = ((PowerPoint.Slide)(object)element).Comments;
            // Deletes from the highest index down, because the Comments collection is 1-based and
            // shrinks on each Delete. With three comments the loop removes index 3, then 2, then
            // 1, so no remaining index shifts. Delete is called directly rather than through
            // DeleteObject, so one failure ends the loop and surfaces to TryClean.
            for(int commentIndex = comments.Count;
                    commentIndex > 0; commentIndex--) {
                comments[commentIndex].Delete();
            }
        }
        public override bool IsMatch<T>(T element) {
            // Only slides match; shapes and layouts passed in are left untouched.
            return (object)element is PowerPoint.Slide;
        }
    }
}
namespace garriTra.Plugins.CompressPresentation.Models {
    /// <summary>
    /// Serializable record of which content kinds are selected for removal.
    /// </summary>
    [DataContract]
    public class CompressPresentationSettings {
        private List<CompressPresentationKind> kinds;
        [JsonConstructor]
        public CompressPresentationSettings(
            List<CompressPresentationKind> kinds) {
            // A null list, as when the JSON omits kinds, becomes an empty list, so callers can
            // enumerate Kinds without a null check. The property setter does not repeat this
            // substitution.
            this.Kinds = kinds ?? new List<CompressPresentationKind>();
        }
        [DataMember]
        public List<CompressPresentationKind> Kinds {
            get => this.kinds;
            set => this.kinds = value;
        }
    }
}
namespace garriTra.Plugins.CompressPresentation.Models {
    /// <summary>
    /// Root settings object that pairs the image options with the selected content kinds.
    /// </summary>
    [DataContract]
    public class UiSettings {
        private UserSettings userSettings;
        private CompressPresentationSettings compressPresentationSettings;
        [JsonConstructor]
        public UiSettings(UserSettings userSettings,
                CompressPresentationSettings compressPresentationSettings) {
            // Missing parts fall back to defaults: UserSettings with compression off and quality
            // 80, and CompressPresentationSettings with an empty kind list.
            this.UserSettings = userSettings ?? new UserSettings();
            this.CompressPresentationSettings =
                compressPresentationSettings ??
                new CompressPresentationSettings(null);
        }
        [DataMember]
        public UserSettings UserSettings {
            get => this.userSettings;
            set => this.userSettings = value;
        }
        [DataMember]
        public CompressPresentationSettings
                CompressPresentationSettings {
            get => this.compressPresentationSettings;
            set => this.compressPresentationSettings = value;
        }
    }
}
namespace garriTra.Plugins.CompressPresentation.Models {
    /// <summary>
    /// View model for the image options. IsCompressImage and ImageQuality are serialized and raise
    /// change notifications when set; the remaining properties are fixed values for binding.
    /// </summary>
    [DataContract]
    public class UserSettings : MvxViewModel {
        private bool isCompressImage;
        private int imageQuality;

        /// <summary>Initializes a new instance of
        /// the <see cref="UserSettings" /> class.</summary>
        public UserSettings() : this(false, 80) { }
        /// <summary>
        /// Used by JSON deserialization. It writes the fields directly, so no property-changed
        /// events fire during construction.
        /// </summary>
        [JsonConstructor]
        public UserSettings(bool isCompressImage, int imageQuality) {
            this.imageQuality = imageQuality;
            this.isCompressImage = isCompressImage;
        }
        /// <summary>
        /// Slider bounds of 1 to 100 in steps of 1; the ImageQuality setter itself stores any value
        /// it is given.
        /// </summary>
        public int ImageQualityMaximum => 100;
        public int ImageQualityMinimum => 1;
        public int ImageQualityInterval => 1;
        /// <summary>
        /// Display format for quality: 80 becomes "80%", and the 0 custom specifier rounds any
        /// fraction to a whole number.
        /// </summary>
        public string ImageQualityStringFormat => "{0:0}%";
        /// <summary>
        /// Reports support only on a 64-bit operating system, whether or not the current process is
        /// itself 64-bit.
        /// </summary>
        public bool IsSupport => Environment.Is64BitOperatingSystem;
        [DataMember]
        public bool IsCompressImage {
            get => this.isCompressImage;
            set => this.SetProperty(ref this.isCompressImage, value);
        }
        [DataMember]
        public int ImageQuality {
            get => this.imageQuality;
            set => this.SetProperty(ref this.imageQuality, value);
        }
    }
}
namespace garriTra.Plugins.CompressPresentation.Models {
    /// <summary>
    /// Counts and removes animation effects on a slide, covering the main sequence and every
    /// interactive sequence.
    /// </summary>
    public class CompressPresentationAnimation :
            CompressPresentationBase {
        private readonly CompressPresentationKind kind =
            CompressPresentationKind.Animation;
        private readonly string countStringFormat =
            Properties.Resources.CompressPresentation_AnimationCount;
        public CompressPresentationAnimation(IMvxLog log) : base(log) {
        }
        public override CompressPresentationKind Kind => this.kind;
        public override string CountStringFormat => this.countStringFormat;
        internal override void Clean<T>(T element) {
            if (!this.IsMatch(element)) {
                return;
            }

            PowerPoint.Slide slide = (PowerPoint.Slide)(object)element;
            PowerPoint.Sequences sequences =
                slide.TimeLine.InteractiveSequences;
            // Removes interactive sequences from the last one down, because deleting from a
            // 1-based collection shifts later indices. Each deletion goes through DeleteObject, so
            // a failure is logged and the loop continues.
            for (int sequenceIndex = sequences.Count;
                    sequenceIndex >= 1; sequenceIndex--) {
                this.DeleteObject(sequences[sequenceIndex]);
            }
            // Next deletes main-sequence effects from the last effect backward, for the same
            // reason.
            PowerPoint.Sequence sequence = slide.TimeLine.MainSequence;
            for (int effectIndex = sequence.Count;
                    effectIndex >= 1; effectIndex--) {
                this.DeleteObject(sequence[effectIndex]);
            }
        }
        public override int Count<T>(T element) {
            if (!this.IsMatch(element)) {
                return 0;
            }
            PowerPoint.Slide slide = (PowerPoint.Slide)(object)element;
            // Total effects: the effect counts of all interactive sequences summed, plus the main
            // sequence's effect count. For example, interactive sequences with 2 and 3 effects and
            // a main sequence with 4 give 9. OfType turns the COM collection into typed sequences
            // for LINQ.
            return slide.TimeLine.InteractiveSequences
                    .OfType<PowerPoint.Sequence>()
                    .Sum(sequence => sequence.Count) +
                slide.TimeLine.MainSequence.Count;
        }
        public override bool IsMatch<T>(T element) {
            return (object)element is PowerPoint.Slide;
        }
    }
}
namespace garriTra.Plugins.CompressPresentation.Models {
    /// <summary>
    /// Matches a shape whose Visible is msoFalse; shapes that are visible or in a mixed state do
    /// not match.
    /// </summary>
    public class CompressPresentationInvisibleContent :
            CompressPresentationBase {
        private readonly CompressPresentationKind kind =
            CompressPresentationKind.InvisibleContent;
        private readonly string countStringFormat =
            Properties.Resources.
                    CompressPresentation_InvisibleContentCount;
        public CompressPresentationInvisibleContent(IMvxLog log) : base(log) {
        }
        public override CompressPresentationKind Kind => this.kind;
        public override string CountStringFormat => this.countStringFormat;
        internal override void Clean<T>(T element) {
            if(!this.IsMatch(element)) {
                return;
            }

            // The base Count applies here, so each hidden shape counts as 1.
            this.DeleteObject((Shape)(object)element);
        }
        public override bool IsMatch<T>(T element) {
            return (object)element is Shape shape &&
                shape.Visible == Office.MsoTriState.msoFalse;
        }
    }
}
namespace garriTra.Plugins.CompressPresentation.Models {
    /// <summary>
    /// Handles custom layouts; when Clean is given a CustomLayout, it deletes it whole through
    /// DeleteObject.
    /// </summary>
    public class CompressPresentationLayout :
            CompressPresentationBase {
        private readonly CompressPresentationKind kind;
        private readonly string countStringFormat =
            Properties.Resources.CompressPresentation_LayoutCount;
        public CompressPresentationLayout(IMvxLog log) : base(log) {
        }
        public override CompressPresentationKind Kind => this.kind;
        public override string CountStringFormat => this.countStringFormat;
        internal override void Clean<T>(T element) {
            if(!this.IsMatch(element)) {
                return;
            }

            PowerPoint.CustomLayout customLayout =
                (PowerPoint.CustomLayout)(object)element;
            this.DeleteObject(customLayout);
        }
        /// <summary>
        /// Returns 0 for every element, so layouts add nothing to a total built from Count, even
        /// when IsMatch is true.
        /// </summary>
        public override int Count<T>(T element) {
            return 0;
        }
        public override bool IsMatch<T>(T element) {
            return (object)element is PowerPoint.CustomLayout;
        }
    }
}
namespace garriTra.Plugins.CompressPresentation.Models {
    /// <summary>
    /// Targets slides that carry speaker notes. Through the base Count, a slide with notes counts
    /// once, and cleaning empties the note text instead of deleting anything.
    /// </summary>
    public class CompressPresentationNote :
            CompressPresentationBase {
        private readonly CompressPresentationKind kind =
            CompressPresentationKind.Note;
        private readonly string countStringFormat =
            Properties.Resources.CompressPresentation_NotesCount;
        public CompressPresentationNote(IMvxLog log) : base(log) {
        }
        public override CompressPresentationKind Kind => this.kind;
        public override string CountStringFormat => this.countStringFormat;
        internal override void Clean<T>(T element) {
            if(!this.IsMatch(element)) {
                return;
            }

            PowerPoint.Slide slide = (PowerPoint.Slide)(object)element;
            // Writes an empty string as the note, leaving the slide with no note text.
            NotesPageHelper.SetNote(slide, string.Empty);
        }
        public override bool IsMatch<T>(T element) {
            // Elements that are not slides yield null notes, so both null and empty notes make
            // IsMatch false.
            PowerPoint.Slide slide = (object)element as PowerPoint.Slide;
            string notes = slide == null
                ? null
                : NotesPageHelper.GetNote(slide);
            return !string.IsNullOrEmpty(notes);
        }
    }
}
namespace garriTra.Plugins.CompressPresentation.Models {
    /// <summary>
    /// Targets shapes lying wholly outside the slide area, judged against a rectangle fixed at
    /// construction from the slide size.
    /// </summary>
    public class CompressPresentationOffSlideContent :
            CompressPresentationBase {
        private Rect slideRect;
        private readonly CompressPresentationKind kind =
            CompressPresentationKind.OffSlideContent;
        private readonly string countStringFormat =
            Properties.Resources.
                    CompressPresentation_OffSlideContentCount;
        public CompressPresentationOffSlideContent(Size slideSize,
                IMvxLog log) : base(log) {
            // The rectangle starts at (0,0) and spans the slide width and height, so shape
            // positions are compared against that area.
            this.slideRect = new Rect(slideSize);
        }
        public override CompressPresentationKind Kind => this.kind;
        public override string CountStringFormat => this.countStringFormat;
        internal override void Clean<T>(T element) {
            if(!this.IsMatch(element)) {
                return;
            }

            this.DeleteObject((Shape)(object)element);
        }

        private bool IsOffSlideContent(Shape shape) {
            // Builds the shape's bounds from Left, Top, Width and Height, converted from float to
            // double for the WPF Rect.
            Rect shapeRect = new Rect((double)shape.Left,
                (double)shape.Top, (double)shape.Width, (double)shape.Height);
            // A shape counts as off-slide only when it does not touch the slide at all;
            // Rect.IntersectsWith treats shared edges as intersecting. With a 960 by 540 slide, a
            // shape at Left 1000 with width 100 is off-slide. One at Left -50 with width 100
            // overlaps the slide and stays, as does one at Left 960, which touches the edge.
            return !this.slideRect.IntersectsWith(shapeRect);
        }
        public override bool IsMatch<T>(T element) {
            return (object)element is Shape shape &&
                this.IsOffSlideContent(shape);
        }
    }
}
namespace garriTra.Plugins.CompressPresentation.Models {
    /// <summary>
    /// Common base for every removable kind. It holds the selection flag, the total count and its
    /// display string, and provides logged deletion and cleaning.
    /// </summary>
    [DataContract]
    public abstract class CompressPresentationBase : MvxViewModel {
        private readonly IMvxLog logger;
        private string countString;
        public abstract CompressPresentationKind Kind { get; }
        public abstract string CountStringFormat { get; }
        private bool isSelected;
        /// <summary>
        /// IsSelected is the only member of this class marked for data-contract serialization.
        /// </summary>
        [DataMember]
        public bool IsSelected {
            get => this.isSelected;
            set => this.SetProperty(ref this.isSelected, value);
        }
        /// <summary>
        /// Display text built from CountStringFormat, with TotalCount filling placeholder 0; it
        /// raises a change notification when the text changes.
        /// </summary>
        public string CountString {
            get => this.countString;
            set => this.SetProperty(ref this.countString, value);
        }
        internal abstract void Clean<T>(T element);
        public abstract bool IsMatch<T>(T element);
        private int totalCount;
        public int TotalCount {
            get => this.totalCount;
            set {
                // SetProperty returns false when the value is unchanged, so the string is rebuilt
                // only on a real change.
                if(!this.SetProperty(ref this.totalCount, value)) {
                    return;
                }
                this.UpdateCountString();
            }
        }
        /// <summary>
        /// Kinds start out selected, and the count string is built here with TotalCount 0. Calling
        /// the abstract CountStringFormat from this constructor works because derived field
        /// initializers, such as countStringFormat, run before the base constructor body.
        /// </summary>
        protected CompressPresentationBase(IMvxLog log) {
            this.IsSelected = true;
            this.logger = log;
            this.UpdateCountString();
        }

        private void UpdateCountString() {
            this.CountString = string.Format(
                this.CountStringFormat, this.TotalCount);
        }
        /// <summary>
        /// Default counting rule: one for a matching element and zero otherwise. The comment,
        /// animation and layout kinds override it.
        /// </summary>
        public virtual int Count<T>(T element) {
            if(this.IsMatch(element)) {
                return 1;
            }
            return 0;
        }
        public void DeleteObject<T>(T obj) {
            try {
                // Invokes the COM object's Delete method by name through InvokeHelper, so any
                // object exposing Delete can be passed, including sequences, effects, shapes and
                // layouts. Any exception is logged and swallowed, so callers can go on to the next
                // object.
                InvokeHelper.InvokeMethod(obj, "Delete", null, true);
            } catch(Exception ex) {
                this.logger.Error(ex, "fail to delete object");
            }
        }
        /// <summary>
        /// Public entry point for cleaning one element: it runs Clean and logs any exception
        /// instead of rethrowing it, so one failing element does not stop a loop over the others.
        /// </summary>
        public void TryClean<T>(T element) {
            try {
                this.Clean(element);
            } catch(Exception ex) {
                this.logger.Error(ex, "fail to clean element");
            }
        }
    }
}
