// Stand-in for PowerPoint's interop assembly: in-memory slides, slide ranges, transitions, notes
// pages, comments and the animation timeline.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint.InMemory
{
    /// <summary>
    /// Keeps a presentation's slides in an in-memory list owned by the presentation and exposes
    /// that list through PowerPoint's Slides, Slide and SlideRange interfaces, with a transition,
    /// comments, tags and an animation timeline held per slide. Adding, pasting, duplicating and
    /// importing from a file all go through Insert, which checks the 1-based position, marks the
    /// presentation unsaved and raises the application's new-slide event. Paste, duplicate and
    /// import insert copies made by Clone. Clone builds a map from old shapes to new ones so that
    /// animation effects follow their copied shapes, and it drops any effect whose shape was not
    /// copied.
    /// </summary>
    public class SlidesImpl : Slides
    {
        private readonly PresentationImpl _pres;

        internal SlidesImpl(PresentationImpl pres)
        {
            _pres = pres;
        }

        private List<SlideImpl> List => _pres.SlideList;

        public int Count => List.Count;

        public Application Application => _pres.App;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Slide this[object Index] => Item(Index);

        public Slide Item(object Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(List, Index, s => s.Name, "Slides.Item");

        public Slide FindBySlideID(int SlideID) =>
            List.FirstOrDefault(s => s.SlideID == SlideID) ?? throw Errors.Invalid("Slides.FindBySlideID", "Item " + SlideID + " not found in the collection.");

        public Slide Add(int Index, PpSlideLayout Layout) => Insert(Index, new SlideImpl(_pres, _pres.MasterImpl.LayoutFor(Layout)));

        public Slide AddSlide(int Index, CustomLayout pCustomLayout) =>
            Insert(Index, new SlideImpl(_pres, pCustomLayout as CustomLayoutImpl ?? throw Errors.Invalid("Slides.AddSlide", "The layout does not belong to this presentation.")));

        internal SlideImpl Insert(int index, SlideImpl slide)
        {
            if (index < 1 || index > List.Count + 1)
            {
                throw Errors.Range("Slides.Add", index);
            }
            List.Insert(index - 1, slide);
            _pres.Saved = MsoTriState.msoFalse;
            _pres.App.RaiseNewSlide(slide);
            return slide;
        }

        public SlideRange Range(object Index = null) => new SlideRangeImpl(_pres, Microsoft.Office.Interop.PowerPoint.InMemory.Index.Many(List, Index, s => s.Name, "Slides.Range"));

        /// <summary>Inserts the slides on the clipboard at Index (after the last slide when -1).</summary>
        public SlideRange Paste(int Index = -1)
        {
            var copied = _pres.App.Clipboard.Slides;
            if (copied.Count == 0)
            {
                throw Errors.Invalid("Slides.Paste", "Clipboard is empty or contains data which may not be pasted here.");
            }
            var at = Index < 0 ? List.Count + 1 : Index;
            var pasted = new List<SlideImpl>();
            foreach (var slide in copied)
            {
                pasted.Add(Insert(at++, slide.Clone(_pres)));
            }
            return new SlideRangeImpl(_pres, pasted);
        }

        /// <summary>Inserts slides read from an Open XML presentation file after slide Index.</summary>
        public int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1)
        {
            var source = new PresentationImpl(_pres.App, "source", FileName, string.Empty);
            if (!PptxFile.TryRead(source, FileName))
            {
                throw Errors.Invalid("Slides.InsertFromFile", "PowerPoint could not read " + FileName + ".");
            }
            var end = SlideEnd < 0 ? source.SlideList.Count : Math.Min(SlideEnd, source.SlideList.Count);
            var at = Index + 1;
            var count = 0;
            for (var i = Math.Max(1, SlideStart); i <= end; i++)
            {
                Insert(at++, source.SlideList[i - 1].Clone(_pres));
                count++;
            }
            return count;
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    public class SlideImpl : Slide
    {
        internal readonly PresentationImpl Pres;
        internal readonly ShapesImpl ShapesImpl;
        internal readonly TagsImpl TagsImpl = new TagsImpl();
        internal readonly SlideShowTransitionImpl Transition = new SlideShowTransitionImpl();
        internal readonly TimeLineImpl TimeLineImpl;
        internal readonly List<CommentImpl> CommentList = new List<CommentImpl>();
        internal readonly ShapeImpl BackgroundShape;
        internal CustomLayoutImpl LayoutImpl;
        internal SlideImpl NotesSlide;
        internal readonly bool IsNotesPage;
        private readonly int _slideId;

        /// <summary>A slide id read from a file is kept; otherwise the next free one is taken.</summary>
        internal SlideImpl(PresentationImpl pres, CustomLayoutImpl layout, bool withPlaceholders = true, bool isNotesPage = false, int slideId = 0)
        {
            Pres = pres;
            LayoutImpl = layout;
            IsNotesPage = isNotesPage;
            ShapesImpl = new ShapesImpl(pres, this);
            TimeLineImpl = new TimeLineImpl(this);
            _slideId = isNotesPage ? 0 : slideId > 0 ? slideId : pres.NextSlideId++;
            pres.NextSlideId = Math.Max(pres.NextSlideId, _slideId + 1);
            Name = isNotesPage ? "Notes" : "Slide" + (_slideId - 255);
            BackgroundShape = new ShapeImpl(ShapesImpl, 0, "Background", MsoShapeType.msoAutoShape, MsoAutoShapeType.msoShapeRectangle, 0, 0, pres.SlideWidth, pres.SlideHeight);
            BackgroundShape.FillImpl.ForeColorImpl.RGB = Rgb.Of(255, 255, 255);
            BackgroundShape.LineImpl.Visible = MsoTriState.msoFalse;
            if (isNotesPage)
            {
                ShapesImpl.AddPlaceholder(PpPlaceholderType.ppPlaceholderTitle, "Slide Image Placeholder", 60, 54, 420, 236.25f, false);
                ShapesImpl.AddPlaceholder(PpPlaceholderType.ppPlaceholderBody, "Notes Placeholder", 54, 344.25f, 432, 283.5f, true);
            }
            else if (withPlaceholders)
            {
                AddLayoutPlaceholders();
            }
        }

        /// <summary>The placeholders of PowerPoint's default layouts, placed for the slide size.</summary>
        private void AddLayoutPlaceholders()
        {
            float x(float v) => v * Pres.SlideWidth / 960f;
            float y(float v) => v * Pres.SlideHeight / 540f;
            switch (LayoutImpl.Kind)
            {
                case PpSlideLayout.ppLayoutTitle:
                    ShapesImpl.AddPlaceholder(PpPlaceholderType.ppPlaceholderCenterTitle, "Title", x(120), y(88.375f), x(720), y(188), true);
                    ShapesImpl.AddPlaceholder(PpPlaceholderType.ppPlaceholderSubtitle, "Subtitle", x(120), y(283.625f), x(720), y(130.375f), true);
                    break;
                case PpSlideLayout.ppLayoutTitleOnly:
                    ShapesImpl.AddPlaceholder(PpPlaceholderType.ppPlaceholderTitle, "Title", x(66), y(28.75f), x(828), y(104.375f), true);
                    break;
                case PpSlideLayout.ppLayoutTwoColumnText:
                    ShapesImpl.AddPlaceholder(PpPlaceholderType.ppPlaceholderTitle, "Title", x(66), y(28.75f), x(828), y(104.375f), true);
                    ShapesImpl.AddPlaceholder(PpPlaceholderType.ppPlaceholderObject, "Content Placeholder", x(66), y(143.75f), x(408), y(342.625f), true);
                    ShapesImpl.AddPlaceholder(PpPlaceholderType.ppPlaceholderObject, "Content Placeholder", x(486), y(143.75f), x(408), y(342.625f), true);
                    break;
                case PpSlideLayout.ppLayoutBlank:
                case PpSlideLayout.ppLayoutCustom:
                    break;
                default:
                    ShapesImpl.AddPlaceholder(PpPlaceholderType.ppPlaceholderTitle, "Title", x(66), y(28.75f), x(828), y(104.375f), true);
                    ShapesImpl.AddPlaceholder(PpPlaceholderType.ppPlaceholderObject, "Content Placeholder", x(66), y(143.75f), x(828), y(342.625f), true);
                    break;
            }
        }

        internal bool IsAlive => IsNotesPage || Pres.SlideList.Contains(this);

        public Application Application => Pres.App;

        public object Parent => Pres;

        public Shapes Shapes => ShapesImpl;

        public string Name { get; set; }

        public int SlideID => _slideId;

        public int SlideIndex => Pres.SlideList.IndexOf(this) + 1;

        public int SlideNumber => SlideIndex + Pres.PageSetupImpl.FirstSlideNumber - 1;

        public PpSlideLayout Layout
        {
            get => LayoutImpl.Kind;
            // Setting the layout here only swaps the layout reference and leaves the slide's
            // placeholders as they are, unlike PowerPoint, which rearranges the placeholders to
            // match the new layout.
            set => LayoutImpl = Pres.MasterImpl.LayoutFor(value);
        }

        public CustomLayout CustomLayout
        {
            get => LayoutImpl;
            set => LayoutImpl = value as CustomLayoutImpl ?? throw Errors.Invalid("Slide.CustomLayout", "The layout does not belong to this presentation.");
        }

        public Master Master => Pres.MasterImpl;

        public Design Design
        {
            get => Pres.MasterImpl.DesignImpl;
            // The assigned design is ignored in this stub, unlike PowerPoint, which applies it to
            // the slide.
            set
            {
            }
        }

        public Tags Tags => TagsImpl;

        public ThemeColorScheme ThemeColorScheme => Pres.Theme.Colors;

        /// <summary>
        /// The flag is only stored and has no effect on the background shape's fill in this stub,
        /// unlike PowerPoint, where true makes the slide show the master's background.
        /// </summary>
        public MsoTriState FollowMasterBackground { get; set; } = MsoTriState.msoTrue;

        public SlideShowTransition SlideShowTransition => Transition;

        public TimeLine TimeLine => TimeLineImpl;

        /// <summary>The notes page: a slide image placeholder and the notes text placeholder.</summary>
        public SlideRange NotesPage
        {
            get
            {
                if (IsNotesPage)
                {
                    throw Errors.Invalid("Slide.NotesPage", "A notes page has no notes page.");
                }
                NotesSlide = NotesSlide ?? new SlideImpl(Pres, LayoutImpl, false, true);
                return new SlideRangeImpl(Pres, new[] { NotesSlide });
            }
        }

        public ShapeRange Background => new ShapeRangeImpl(new[] { BackgroundShape });

        public Comments Comments => new CommentsImpl(CommentList);

        public MsoTriState DisplayMasterShapes { get; set; } = MsoTriState.msoTrue;

        /// <summary>Selects the slide in the active window of its presentation.</summary>
        public void Select()
        {
            var window = Pres.App.WindowOf(Pres) ?? throw Errors.Invalid("Slide.Select", "The presentation has no window.");
            window.Sel.SelectSlides(new[] { this });
        }

        public void Delete()
        {
            if (Pres.SlideList.Remove(this))
            {
                Pres.Saved = MsoTriState.msoFalse;
            }
        }

        /// <summary>
        /// The copy goes to the application's in-memory clipboard rather than to the system
        /// clipboard that PowerPoint uses, so only this application's Paste can read it.
        /// </summary>
        public void Copy() => Pres.App.Clipboard.SetSlides(new[] { Clone(null) });

        public void Cut()
        {
            Copy();
            Delete();
        }

        /// <summary>Inserts a copy of the slide right after it.</summary>
        public SlideRange Duplicate()
        {
            var copy = Pres.SlidesImpl.Insert(SlideIndex + 1, Clone(Pres));
            return new SlideRangeImpl(Pres, new[] { copy });
        }

        public void MoveTo(int toPos)
        {
            if (toPos < 1 || toPos > Pres.SlideList.Count)
            {
                throw Errors.Range("Slide.MoveTo", toPos);
            }
            Pres.SlideList.Remove(this);
            Pres.SlideList.Insert(toPos - 1, this);
        }

        /// <summary>
        /// Writes the slide as an image file. Nothing is drawn (that takes PowerPoint's renderer): the
        /// image has the slide's size (96 dpi unless a size is given) and its background colour.
        /// </summary>
        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            var ratio = Pres.SlideHeight / Pres.SlideWidth;
            var width = ScaleWidth > 0 ? ScaleWidth : ScaleHeight > 0 ? (int)Math.Round(ScaleHeight / ratio) : (int)Math.Round(Pres.SlideWidth * 96 / 72);
            var height = ScaleHeight > 0 ? ScaleHeight : (int)Math.Round(width * ratio);
            var fill = BackgroundShape.FillImpl;
            ImageFiles.WriteBlank(FileName, FilterName, width, height, fill.Visible == MsoTriState.msoFalse ? Rgb.Of(255, 255, 255) : fill.ForeColorImpl.RGB);
        }

        /// <summary>A copy of the slide for a presentation (the same one or another), not yet inserted.</summary>
        internal SlideImpl Clone(PresentationImpl target)
        {
            var pres = target ?? Pres;
            var layout = pres == Pres ? LayoutImpl : pres.MasterImpl.LayoutFor(LayoutImpl.Kind);
            var copy = new SlideImpl(pres, layout, false)
            {
                Name = Name,
                FollowMasterBackground = FollowMasterBackground,
                DisplayMasterShapes = DisplayMasterShapes,
            };
            TagsImpl.CopyTo(copy.TagsImpl);
            Transition.CopyTo(copy.Transition);
            BackgroundShape.FillImpl.CopyTo(copy.BackgroundShape.FillImpl);
            var map = new Dictionary<ShapeImpl, ShapeImpl>();
            foreach (var shape in ShapesImpl.List)
            {
                var clone = shape.Clone(copy.ShapesImpl, map);
                copy.ShapesImpl.List.Add(clone);
            }
            copy.ShapesImpl.NextId = ShapesImpl.NextId;
            TimeLineImpl.CopyTo(copy.TimeLineImpl, map);
            if (NotesSlide != null)
            {
                copy.NotesPage.Shapes.Placeholders[2].TextFrame.TextRange.Text = NotesSlide.ShapesImpl.List[1].Text.Value;
            }
            return copy;
        }
    }

    public class SlideRangeImpl : SlideRange
    {
        private readonly PresentationImpl _pres;
        internal readonly List<SlideImpl> Slides;

        internal SlideRangeImpl(PresentationImpl pres, IEnumerable<SlideImpl> slides)
        {
            _pres = pres;
            Slides = slides.ToList();
        }

        /// <summary>Properties of one slide can only be read on a range of one slide.</summary>
        private SlideImpl One(string member)
        {
            if (Slides.Count != 1)
            {
                throw Errors.Invalid("SlideRange." + member, "This member can only be accessed for a single slide.");
            }
            return Slides[0];
        }

        public int Count => Slides.Count;

        public Application Application => _pres.App;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Slide this[object Index] => Item(Index);

        public Slide Item(object Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(Slides, Index, s => s.Name, "SlideRange.Item");

        public Shapes Shapes => One("Shapes").Shapes;

        public string Name
        {
            get => One("Name").Name;
            set => One("Name").Name = value;
        }

        public int SlideID => One("SlideID").SlideID;

        public int SlideIndex => One("SlideIndex").SlideIndex;

        public int SlideNumber => One("SlideNumber").SlideNumber;

        public PpSlideLayout Layout
        {
            get => One("Layout").Layout;
            set => Slides.ForEach(s => s.Layout = value);
        }

        public CustomLayout CustomLayout
        {
            get => One("CustomLayout").CustomLayout;
            set => Slides.ForEach(s => s.CustomLayout = value);
        }

        public Master Master => _pres.MasterImpl;

        public Design Design
        {
            get => _pres.MasterImpl.DesignImpl;
            // The assigned design is ignored for every slide of the range, unlike PowerPoint,
            // which applies it to them.
            set
            {
            }
        }

        public Tags Tags => One("Tags").Tags;

        public ThemeColorScheme ThemeColorScheme => _pres.Theme.Colors;

        public MsoTriState FollowMasterBackground
        {
            get => One("FollowMasterBackground").FollowMasterBackground;
            set => Slides.ForEach(s => s.FollowMasterBackground = value);
        }

        public SlideShowTransition SlideShowTransition => One("SlideShowTransition").SlideShowTransition;

        public TimeLine TimeLine => One("TimeLine").TimeLine;

        public SlideRange NotesPage => One("NotesPage").NotesPage;

        public ShapeRange Background => One("Background").Background;

        public Comments Comments => One("Comments").Comments;

        public MsoTriState DisplayMasterShapes
        {
            get => One("DisplayMasterShapes").DisplayMasterShapes;
            set => Slides.ForEach(s => s.DisplayMasterShapes = value);
        }

        public void Select()
        {
            var window = _pres.App.WindowOf(_pres) ?? throw Errors.Invalid("SlideRange.Select", "The presentation has no window.");
            window.Sel.SelectSlides(Slides);
        }

        public void Delete() => Slides.ToList().ForEach(s => s.Delete());

        public void Copy() => _pres.App.Clipboard.SetSlides(Slides.Select(s => s.Clone(null)));

        public void Cut()
        {
            Copy();
            Delete();
        }

        /// <summary>Duplicates each slide right after the last slide of the range.</summary>
        public SlideRange Duplicate()
        {
            var at = Slides.Max(s => s.SlideIndex) + 1;
            var copies = Slides.Select(s => _pres.SlidesImpl.Insert(at++, s.Clone(_pres))).ToList();
            return new SlideRangeImpl(_pres, copies);
        }

        public void MoveTo(int toPos)
        {
            var ordered = Slides.OrderBy(s => s.SlideIndex).ToList();
            ordered.ForEach(s => _pres.SlideList.Remove(s));
            if (toPos < 1 || toPos > _pres.SlideList.Count + 1)
            {
                _pres.SlideList.AddRange(ordered);
                throw Errors.Range("SlideRange.MoveTo", toPos);
            }
            _pres.SlideList.InsertRange(toPos - 1, ordered);
        }

        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0) => One("Export").Export(FileName, FilterName, ScaleWidth, ScaleHeight);

        public IEnumerator GetEnumerator() => Slides.GetEnumerator();
    }

    public class SlideShowTransitionImpl : SlideShowTransition
    {
        public PpEntryEffect EntryEffect { get; set; } = PpEntryEffect.ppEffectNone;

        public float Duration { get; set; }

        public MsoTriState Hidden { get; set; } = MsoTriState.msoFalse;

        public MsoTriState AdvanceOnTime { get; set; } = MsoTriState.msoFalse;

        public float AdvanceTime { get; set; }

        internal void CopyTo(SlideShowTransitionImpl other)
        {
            other.EntryEffect = EntryEffect;
            other.Duration = Duration;
            other.Hidden = Hidden;
            other.AdvanceOnTime = AdvanceOnTime;
            other.AdvanceTime = AdvanceTime;
        }
    }

    public class CommentsImpl : ListImpl<CommentImpl>, Comments
    {
        internal CommentsImpl(List<CommentImpl> comments) : base(comments, c => c.Text, "Comments.Item", true)
        {
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Comment this[int Index] => One(Index);

        public Comment Item(int Index) => One(Index);

        public Comment Add(float Left, float Top, string Author, string AuthorInitials, string Text)
        {
            var comment = new CommentImpl(Items, Author, Text) { Left = Left, Top = Top, AuthorInitials = AuthorInitials };
            Items.Add(comment);
            return comment;
        }
    }

    public class CommentImpl : Comment
    {
        private readonly List<CommentImpl> _owner;

        internal CommentImpl(List<CommentImpl> owner, string author, string text)
        {
            _owner = owner;
            Author = author;
            Text = text;
        }

        public string Author { get; }

        public string Text { get; }

        public string AuthorInitials { get; internal set; }

        public float Left { get; internal set; }

        public float Top { get; internal set; }

        public DateTime DateTime { get; internal set; } = DateTime.Now;

        public void Delete() => _owner.Remove(this);
    }

    public class TimeLineImpl : TimeLine
    {
        internal readonly SequenceImpl Main;
        internal readonly List<SequenceImpl> Interactive = new List<SequenceImpl>();

        internal TimeLineImpl(SlideImpl slide)
        {
            Main = new SequenceImpl(this);
        }

        public Sequence MainSequence => Main;

        public Sequences InteractiveSequences => new SequencesImpl(this);

        /// <summary>Effects on a shape go when the shape is deleted.</summary>
        internal void Forget(ShapeImpl shape)
        {
            Main.Effects.RemoveAll(e => e.ShapeImpl == shape);
            Interactive.ForEach(s => s.Effects.RemoveAll(e => e.ShapeImpl == shape));
        }

        internal void CopyTo(TimeLineImpl other, Dictionary<ShapeImpl, ShapeImpl> map)
        {
            Main.CopyTo(other.Main, map);
            foreach (var sequence in Interactive)
            {
                var copy = new SequenceImpl(other);
                sequence.CopyTo(copy, map);
                other.Interactive.Add(copy);
            }
        }
    }

    public class SequencesImpl : ListImpl<SequenceImpl>, Sequences
    {
        private readonly TimeLineImpl _timeLine;

        internal SequencesImpl(TimeLineImpl timeLine) : base(timeLine.Interactive, s => null, "Sequences.Item", true)
        {
            _timeLine = timeLine;
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Sequence this[int Index] => Item(Index);

        public Sequence Item(int Index) => One(Index);

        public Sequence Add(int Index = -1)
        {
            var sequence = new SequenceImpl(_timeLine);
            if (Index < 1 || Index > _timeLine.Interactive.Count)
            {
                _timeLine.Interactive.Add(sequence);
            }
            else
            {
                _timeLine.Interactive.Insert(Index - 1, sequence);
            }
            return sequence;
        }
    }

    public class SequenceImpl : Sequence
    {
        internal readonly List<EffectImpl> Effects = new List<EffectImpl>();

        internal SequenceImpl(TimeLineImpl timeLine)
        {
        }

        public int Count => Effects.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Effect this[int Index] => Item(Index);

        public Effect Item(int Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(Effects, Index, e => null, "Sequence.Item");

        public Effect AddEffect(Shape Shape, MsoAnimEffect effectId, MsoAnimateByLevel Level = MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType trigger = MsoAnimTriggerType.msoAnimTriggerOnPageClick, int Index = -1)
        {
            var shape = Shape as ShapeImpl ?? throw Errors.Invalid("Sequence.AddEffect", "The shape is not on this slide.");
            var effect = new EffectImpl(this, shape, effectId);
            effect.TimingImpl.TriggerType = trigger;
            if (Index < 1 || Index > Effects.Count)
            {
                Effects.Add(effect);
            }
            else
            {
                Effects.Insert(Index - 1, effect);
            }
            return effect;
        }

        public IEnumerator GetEnumerator() => Effects.ToList().GetEnumerator();

        internal void CopyTo(SequenceImpl other, Dictionary<ShapeImpl, ShapeImpl> map)
        {
            foreach (var effect in Effects)
            {
                if (map.TryGetValue(effect.ShapeImpl, out var shape))
                {
                    var copy = new EffectImpl(other, shape, effect.EffectType) { Exit = effect.Exit };
                    effect.TimingImpl.CopyTo(copy.TimingImpl);
                    other.Effects.Add(copy);
                }
            }
        }
    }

    public class EffectImpl : Effect
    {
        private readonly SequenceImpl _sequence;
        internal ShapeImpl ShapeImpl;
        internal readonly TimingImpl TimingImpl = new TimingImpl();
        private readonly AnimationBehaviorImpl _behavior = new AnimationBehaviorImpl();

        internal EffectImpl(SequenceImpl sequence, ShapeImpl shape, MsoAnimEffect type)
        {
            _sequence = sequence;
            ShapeImpl = shape;
            EffectType = type;
            _behavior.TimingImpl = TimingImpl;
        }

        public Shape Shape
        {
            get => ShapeImpl;
            set => ShapeImpl = value as ShapeImpl ?? throw Errors.Invalid("Effect.Shape", "Not a shape of this slide.");
        }

        public MsoAnimEffect EffectType { get; set; }

        /// <summary>The name the animation pane shows: the shape's name.</summary>
        public string DisplayName => ShapeImpl.Name;

        public MsoTriState Exit { get; set; } = MsoTriState.msoFalse;

        public Timing Timing => TimingImpl;

        public AnimationBehaviors Behaviors => new AnimationBehaviorsImpl(new List<AnimationBehaviorImpl> { _behavior });

        public int Index => _sequence.Effects.IndexOf(this) + 1;

        public void Delete() => _sequence.Effects.Remove(this);

        /// <summary>Moves this effect to just after the given effect of the same sequence.</summary>
        public void MoveAfter(Effect Effect)
        {
            var other = Effect as EffectImpl;
            if (other == null || other._sequence != _sequence)
                throw Errors.Invalid("Effect.MoveAfter", "The effect is not in this sequence.");
            if (other == this)
                return;
            _sequence.Effects.Remove(this);
            _sequence.Effects.Insert(_sequence.Effects.IndexOf(other) + 1, this);
        }
    }

    public class TimingImpl : Timing
    {
        public float Duration { get; set; } = 0.5f;

        public float TriggerDelayTime { get; set; }

        public MsoAnimTriggerType TriggerType { get; set; } = MsoAnimTriggerType.msoAnimTriggerOnPageClick;

        public float RepeatCount { get; set; } = 1;

        public float Accelerate { get; set; }

        public float Decelerate { get; set; }

        internal void CopyTo(TimingImpl other)
        {
            other.Duration = Duration;
            other.TriggerDelayTime = TriggerDelayTime;
            other.TriggerType = TriggerType;
            other.RepeatCount = RepeatCount;
            other.Accelerate = Accelerate;
            other.Decelerate = Decelerate;
        }
    }

    public class AnimationBehaviorsImpl : ListImpl<AnimationBehaviorImpl>, AnimationBehaviors
    {
        internal AnimationBehaviorsImpl(List<AnimationBehaviorImpl> behaviors) : base(behaviors, b => null, "AnimationBehaviors.Item")
        {
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public AnimationBehavior this[int Index] => One(Index);

        public AnimationBehavior Item(int Index) => One(Index);
    }

    public class AnimationBehaviorImpl : AnimationBehavior
    {
        internal TimingImpl TimingImpl;

        public MotionEffect MotionEffect { get; } = new MotionEffectImpl();

        public ScaleEffect ScaleEffect { get; } = new ScaleEffectImpl();

        public RotationEffect RotationEffect { get; } = new RotationEffectImpl();

        public Timing Timing => TimingImpl;
    }

    public class MotionEffectImpl : MotionEffect
    {
        public string Path { get; set; } = string.Empty;
    }

    public class ScaleEffectImpl : ScaleEffect
    {
        public float FromX { get; set; } = 100;

        public float FromY { get; set; } = 100;

        public float ToX { get; set; } = 100;

        public float ToY { get; set; } = 100;
    }

    public class RotationEffectImpl : RotationEffect
    {
        public float From { get; set; }

        public float To { get; set; }
    }
}
