/*
 * Defines string constants named as keys and grouped by the text before the first underscore:
 * AnimationGroupKind, AnimationSequence, MsoAnimEffect, RibbonButtonAnimationSequence, ValueKind
 * and ValueSettingKind. Every value is exactly its own constant name, so nameof(ResourcesKeys.X)
 * and ResourcesKeys.X give the same string. The class holds no state and no methods, and callers
 * only read its constants. Members are sorted by name without regard to case, which is why Lighten
 * comes before LightSpeed in the effect block.
 */
namespace garriTra.Plugins.AnimationSequence.Properties {
    
    
    /// <summary>
    /// Holds only public const fields. C# compiles a constant's value into each assembly that
    /// references it, so an already built caller keeps the old text until it is rebuilt. A new key
    /// should repeat its identifier as its value, to keep the nameof equality that every member
    /// here follows.
    /// </summary>
    public class ResourcesKeys {
        
        /// <summary>
        /// The two AnimationGroupKind_ keys end in InteractiveSequence and MainSequence. The prefix
        /// is the same text as the AnimationGroupKind type that AnimationGroup.Kind returns. Code
        /// that finds a key by joining a type name, an underscore and a member name would match
        /// only while these suffixes match that type's member names.
        /// </summary>
        public const string AnimationGroupKind_InteractiveSequence = "AnimationGroupKind_InteractiveSequence";
        
        public const string AnimationGroupKind_MainSequence = "AnimationGroupKind_MainSequence";
        
        /// <summary>
        /// The AnimationSequence_ block runs from CustomWatermark to TimeOptions. A new key with
        /// this prefix keeps the order only if it is placed by its suffix; for example,
        /// AnimationSequence_Label would sit between Interval and MaxValue.
        /// </summary>
        public const string AnimationSequence_CustomWatermark = "AnimationSequence_CustomWatermark";
        
        /// <summary>
        /// EmptyDescription and EmptyTitle differ only after the shared Empty stem, so the sort
        /// keeps them side by side.
        /// </summary>
        public const string AnimationSequence_EmptyDescription = "AnimationSequence_EmptyDescription";
        
        public const string AnimationSequence_EmptyTitle = "AnimationSequence_EmptyTitle";
        
        /// <summary>
        /// Like every other key, the value of ExpressionError is its identifier, so a text search
        /// for it finds both the constant and any literal copy of the string.
        /// </summary>
        public const string AnimationSequence_ExpressionError = "AnimationSequence_ExpressionError";
        
        public const string AnimationSequence_Help = "AnimationSequence_Help";
        
        /// <summary>
        /// Interval, MaxValue, MinValue and StartValue are separate keys. The sort puts MaxValue
        /// before MinValue (a before i) and places StartValue after SequenceOptions, so related
        /// keys need not be adjacent.
        /// </summary>
        public const string AnimationSequence_Interval = "AnimationSequence_Interval";
        
        public const string AnimationSequence_MaxValue = "AnimationSequence_MaxValue";
        
        public const string AnimationSequence_MinValue = "AnimationSequence_MinValue";
        
        public const string AnimationSequence_Name = "AnimationSequence_Name";
        
        /// <summary>
        /// SequenceOptions and TimeOptions both end in Options but are separated by StartValue and
        /// Time, because the order follows the whole name.
        /// </summary>
        public const string AnimationSequence_SequenceOptions = "AnimationSequence_SequenceOptions";
        
        public const string AnimationSequence_StartValue = "AnimationSequence_StartValue";
        
        /// <summary>
        /// Time comes before TimeOptions because a name that is a prefix of another sorts first.
        /// </summary>
        public const string AnimationSequence_Time = "AnimationSequence_Time";
        
        public const string AnimationSequence_TimeOptions = "AnimationSequence_TimeOptions";
        
        /// <summary>
        /// The MsoAnimEffect_ block starts here and runs to Zoom. Each value is the prefix
        /// MsoAnimEffect_ followed by a name that itself starts with MsoAnimEffect, so the text
        /// appears twice in every key, as in MsoAnimEffect_MsoAnimEffectAppear.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectAppear = "MsoAnimEffect_MsoAnimEffectAppear";
        
        public const string MsoAnimEffect_MsoAnimEffectArcUp = "MsoAnimEffect_MsoAnimEffectArcUp";
        
        public const string MsoAnimEffect_MsoAnimEffectAscend = "MsoAnimEffect_MsoAnimEffectAscend";
        
        public const string MsoAnimEffect_MsoAnimEffectBlast = "MsoAnimEffect_MsoAnimEffectBlast";
        
        public const string MsoAnimEffect_MsoAnimEffectBlinds = "MsoAnimEffect_MsoAnimEffectBlinds";
        
        public const string MsoAnimEffect_MsoAnimEffectBoldFlash = "MsoAnimEffect_MsoAnimEffectBoldFlash";
        
        public const string MsoAnimEffect_MsoAnimEffectBoldReveal = "MsoAnimEffect_MsoAnimEffectBoldReveal";
        
        public const string MsoAnimEffect_MsoAnimEffectBoomerang = "MsoAnimEffect_MsoAnimEffectBoomerang";
        
        public const string MsoAnimEffect_MsoAnimEffectBounce = "MsoAnimEffect_MsoAnimEffectBounce";
        
        public const string MsoAnimEffect_MsoAnimEffectBox = "MsoAnimEffect_MsoAnimEffectBox";
        
        /// <summary>
        /// BrushOnColor and BrushOnUnderline share the stem BrushOn and are ordered by the letter
        /// after it, C before U.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectBrushOnColor = "MsoAnimEffect_MsoAnimEffectBrushOnColor";
        
        public const string MsoAnimEffect_MsoAnimEffectBrushOnUnderline = "MsoAnimEffect_MsoAnimEffectBrushOnUnderline";
        
        public const string MsoAnimEffect_MsoAnimEffectCenterRevolve = "MsoAnimEffect_MsoAnimEffectCenterRevolve";
        
        public const string MsoAnimEffect_MsoAnimEffectChangeFillColor = "MsoAnimEffect_MsoAnimEffectChangeFillColor";
        
        /// <summary>
        /// ChangeFont comes before ChangeFontColor, ChangeFontSize and ChangeFontStyle because a
        /// shorter name sorts ahead of the longer names that begin with it.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectChangeFont = "MsoAnimEffect_MsoAnimEffectChangeFont";
        
        public const string MsoAnimEffect_MsoAnimEffectChangeFontColor = "MsoAnimEffect_MsoAnimEffectChangeFontColor";
        
        public const string MsoAnimEffect_MsoAnimEffectChangeFontSize = "MsoAnimEffect_MsoAnimEffectChangeFontSize";
        
        public const string MsoAnimEffect_MsoAnimEffectChangeFontStyle = "MsoAnimEffect_MsoAnimEffectChangeFontStyle";
        
        public const string MsoAnimEffect_MsoAnimEffectChangeLineColor = "MsoAnimEffect_MsoAnimEffectChangeLineColor";
        
        public const string MsoAnimEffect_MsoAnimEffectCheckerboard = "MsoAnimEffect_MsoAnimEffectCheckerboard";
        
        public const string MsoAnimEffect_MsoAnimEffectCircle = "MsoAnimEffect_MsoAnimEffectCircle";
        
        public const string MsoAnimEffect_MsoAnimEffectColorBlend = "MsoAnimEffect_MsoAnimEffectColorBlend";
        
        public const string MsoAnimEffect_MsoAnimEffectColorReveal = "MsoAnimEffect_MsoAnimEffectColorReveal";
        
        public const string MsoAnimEffect_MsoAnimEffectColorWave = "MsoAnimEffect_MsoAnimEffectColorWave";
        
        public const string MsoAnimEffect_MsoAnimEffectComplementaryColor = "MsoAnimEffect_MsoAnimEffectComplementaryColor";
        
        /// <summary>
        /// ComplementaryColor2 is a different key from ComplementaryColor. The trailing digit is
        /// part of the name, and the plain form sorts first.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectComplementaryColor2 = "MsoAnimEffect_MsoAnimEffectComplementaryColor2";
        
        public const string MsoAnimEffect_MsoAnimEffectContrastingColor = "MsoAnimEffect_MsoAnimEffectContrastingColor";
        
        public const string MsoAnimEffect_MsoAnimEffectCrawl = "MsoAnimEffect_MsoAnimEffectCrawl";
        
        public const string MsoAnimEffect_MsoAnimEffectCredits = "MsoAnimEffect_MsoAnimEffectCredits";
        
        /// <summary>
        /// Custom gets no special handling in this class. It differs from ValueSettingKind_Custom
        /// further down only in its prefix, so the two strings never collide.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectCustom = "MsoAnimEffect_MsoAnimEffectCustom";
        
        public const string MsoAnimEffect_MsoAnimEffectDarken = "MsoAnimEffect_MsoAnimEffectDarken";
        
        public const string MsoAnimEffect_MsoAnimEffectDesaturate = "MsoAnimEffect_MsoAnimEffectDesaturate";
        
        public const string MsoAnimEffect_MsoAnimEffectDescend = "MsoAnimEffect_MsoAnimEffectDescend";
        
        public const string MsoAnimEffect_MsoAnimEffectDiamond = "MsoAnimEffect_MsoAnimEffectDiamond";
        
        public const string MsoAnimEffect_MsoAnimEffectDissolve = "MsoAnimEffect_MsoAnimEffectDissolve";
        
        public const string MsoAnimEffect_MsoAnimEffectEaseIn = "MsoAnimEffect_MsoAnimEffectEaseIn";
        
        public const string MsoAnimEffect_MsoAnimEffectExpand = "MsoAnimEffect_MsoAnimEffectExpand";
        
        public const string MsoAnimEffect_MsoAnimEffectFade = "MsoAnimEffect_MsoAnimEffectFade";
        
        public const string MsoAnimEffect_MsoAnimEffectFadedSwivel = "MsoAnimEffect_MsoAnimEffectFadedSwivel";
        
        public const string MsoAnimEffect_MsoAnimEffectFadedZoom = "MsoAnimEffect_MsoAnimEffectFadedZoom";
        
        public const string MsoAnimEffect_MsoAnimEffectFlashBulb = "MsoAnimEffect_MsoAnimEffectFlashBulb";
        
        public const string MsoAnimEffect_MsoAnimEffectFlashOnce = "MsoAnimEffect_MsoAnimEffectFlashOnce";
        
        public const string MsoAnimEffect_MsoAnimEffectFlicker = "MsoAnimEffect_MsoAnimEffectFlicker";
        
        public const string MsoAnimEffect_MsoAnimEffectFlip = "MsoAnimEffect_MsoAnimEffectFlip";
        
        public const string MsoAnimEffect_MsoAnimEffectFloat = "MsoAnimEffect_MsoAnimEffectFloat";
        
        public const string MsoAnimEffect_MsoAnimEffectFly = "MsoAnimEffect_MsoAnimEffectFly";
        
        public const string MsoAnimEffect_MsoAnimEffectFold = "MsoAnimEffect_MsoAnimEffectFold";
        
        public const string MsoAnimEffect_MsoAnimEffectGlide = "MsoAnimEffect_MsoAnimEffectGlide";
        
        public const string MsoAnimEffect_MsoAnimEffectGrowAndTurn = "MsoAnimEffect_MsoAnimEffectGrowAndTurn";
        
        public const string MsoAnimEffect_MsoAnimEffectGrowShrink = "MsoAnimEffect_MsoAnimEffectGrowShrink";
        
        public const string MsoAnimEffect_MsoAnimEffectGrowWithColor = "MsoAnimEffect_MsoAnimEffectGrowWithColor";
        
        public const string MsoAnimEffect_MsoAnimEffectLighten = "MsoAnimEffect_MsoAnimEffectLighten";
        
        /// <summary>
        /// LightSpeed follows Lighten because the order ignores case: lighten against lightspeed
        /// compares e with s. An ordinal comparison would put the capital S first.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectLightSpeed = "MsoAnimEffect_MsoAnimEffectLightSpeed";
        
        /// <summary>
        /// MediaPause, MediaPlay and MediaStop share the Media stem and are ordered Pause, Play,
        /// Stop by the letters that follow it.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectMediaPause = "MsoAnimEffect_MsoAnimEffectMediaPause";
        
        public const string MsoAnimEffect_MsoAnimEffectMediaPlay = "MsoAnimEffect_MsoAnimEffectMediaPlay";
        
        public const string MsoAnimEffect_MsoAnimEffectMediaStop = "MsoAnimEffect_MsoAnimEffectMediaStop";
        
        /// <summary>
        /// The Path keys begin with four digit-led names, Path4PointStar to Path8PointStar. They
        /// sort before PathArcDown because digits come before letters.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectPath4PointStar = "MsoAnimEffect_MsoAnimEffectPath4PointStar";
        
        public const string MsoAnimEffect_MsoAnimEffectPath5PointStar = "MsoAnimEffect_MsoAnimEffectPath5PointStar";
        
        public const string MsoAnimEffect_MsoAnimEffectPath6PointStar = "MsoAnimEffect_MsoAnimEffectPath6PointStar";
        
        public const string MsoAnimEffect_MsoAnimEffectPath8PointStar = "MsoAnimEffect_MsoAnimEffectPath8PointStar";
        
        public const string MsoAnimEffect_MsoAnimEffectPathArcDown = "MsoAnimEffect_MsoAnimEffectPathArcDown";
        
        public const string MsoAnimEffect_MsoAnimEffectPathArcLeft = "MsoAnimEffect_MsoAnimEffectPathArcLeft";
        
        public const string MsoAnimEffect_MsoAnimEffectPathArcRight = "MsoAnimEffect_MsoAnimEffectPathArcRight";
        
        public const string MsoAnimEffect_MsoAnimEffectPathArcUp = "MsoAnimEffect_MsoAnimEffectPathArcUp";
        
        public const string MsoAnimEffect_MsoAnimEffectPathBean = "MsoAnimEffect_MsoAnimEffectPathBean";
        
        public const string MsoAnimEffect_MsoAnimEffectPathBounceLeft = "MsoAnimEffect_MsoAnimEffectPathBounceLeft";
        
        public const string MsoAnimEffect_MsoAnimEffectPathBounceRight = "MsoAnimEffect_MsoAnimEffectPathBounceRight";
        
        public const string MsoAnimEffect_MsoAnimEffectPathBuzzsaw = "MsoAnimEffect_MsoAnimEffectPathBuzzsaw";
        
        public const string MsoAnimEffect_MsoAnimEffectPathCircle = "MsoAnimEffect_MsoAnimEffectPathCircle";
        
        public const string MsoAnimEffect_MsoAnimEffectPathCrescentMoon = "MsoAnimEffect_MsoAnimEffectPathCrescentMoon";
        
        public const string MsoAnimEffect_MsoAnimEffectPathCurvedSquare = "MsoAnimEffect_MsoAnimEffectPathCurvedSquare";
        
        public const string MsoAnimEffect_MsoAnimEffectPathCurvedX = "MsoAnimEffect_MsoAnimEffectPathCurvedX";
        
        public const string MsoAnimEffect_MsoAnimEffectPathCurvyLeft = "MsoAnimEffect_MsoAnimEffectPathCurvyLeft";
        
        public const string MsoAnimEffect_MsoAnimEffectPathCurvyRight = "MsoAnimEffect_MsoAnimEffectPathCurvyRight";
        
        public const string MsoAnimEffect_MsoAnimEffectPathCurvyStar = "MsoAnimEffect_MsoAnimEffectPathCurvyStar";
        
        public const string MsoAnimEffect_MsoAnimEffectPathDecayingWave = "MsoAnimEffect_MsoAnimEffectPathDecayingWave";
        
        public const string MsoAnimEffect_MsoAnimEffectPathDiagonalDownRight = "MsoAnimEffect_MsoAnimEffectPathDiagonalDownRight";
        
        public const string MsoAnimEffect_MsoAnimEffectPathDiagonalUpRight = "MsoAnimEffect_MsoAnimEffectPathDiagonalUpRight";
        
        public const string MsoAnimEffect_MsoAnimEffectPathDiamond = "MsoAnimEffect_MsoAnimEffectPathDiamond";
        
        public const string MsoAnimEffect_MsoAnimEffectPathDown = "MsoAnimEffect_MsoAnimEffectPathDown";
        
        public const string MsoAnimEffect_MsoAnimEffectPathEqualTriangle = "MsoAnimEffect_MsoAnimEffectPathEqualTriangle";
        
        public const string MsoAnimEffect_MsoAnimEffectPathFigure8Four = "MsoAnimEffect_MsoAnimEffectPathFigure8Four";
        
        public const string MsoAnimEffect_MsoAnimEffectPathFootball = "MsoAnimEffect_MsoAnimEffectPathFootball";
        
        public const string MsoAnimEffect_MsoAnimEffectPathFunnel = "MsoAnimEffect_MsoAnimEffectPathFunnel";
        
        public const string MsoAnimEffect_MsoAnimEffectPathHeart = "MsoAnimEffect_MsoAnimEffectPathHeart";
        
        public const string MsoAnimEffect_MsoAnimEffectPathHeartbeat = "MsoAnimEffect_MsoAnimEffectPathHeartbeat";
        
        public const string MsoAnimEffect_MsoAnimEffectPathHexagon = "MsoAnimEffect_MsoAnimEffectPathHexagon";
        
        public const string MsoAnimEffect_MsoAnimEffectPathHorizontalFigure8 = "MsoAnimEffect_MsoAnimEffectPathHorizontalFigure8";
        
        public const string MsoAnimEffect_MsoAnimEffectPathInvertedSquare = "MsoAnimEffect_MsoAnimEffectPathInvertedSquare";
        
        public const string MsoAnimEffect_MsoAnimEffectPathInvertedTriangle = "MsoAnimEffect_MsoAnimEffectPathInvertedTriangle";
        
        public const string MsoAnimEffect_MsoAnimEffectPathLeft = "MsoAnimEffect_MsoAnimEffectPathLeft";
        
        public const string MsoAnimEffect_MsoAnimEffectPathLoopdeLoop = "MsoAnimEffect_MsoAnimEffectPathLoopdeLoop";
        
        public const string MsoAnimEffect_MsoAnimEffectPathNeutron = "MsoAnimEffect_MsoAnimEffectPathNeutron";
        
        public const string MsoAnimEffect_MsoAnimEffectPathOctagon = "MsoAnimEffect_MsoAnimEffectPathOctagon";
        
        public const string MsoAnimEffect_MsoAnimEffectPathParallelogram = "MsoAnimEffect_MsoAnimEffectPathParallelogram";
        
        public const string MsoAnimEffect_MsoAnimEffectPathPeanut = "MsoAnimEffect_MsoAnimEffectPathPeanut";
        
        public const string MsoAnimEffect_MsoAnimEffectPathPentagon = "MsoAnimEffect_MsoAnimEffectPathPentagon";
        
        public const string MsoAnimEffect_MsoAnimEffectPathPlus = "MsoAnimEffect_MsoAnimEffectPathPlus";
        
        public const string MsoAnimEffect_MsoAnimEffectPathPointyStar = "MsoAnimEffect_MsoAnimEffectPathPointyStar";
        
        public const string MsoAnimEffect_MsoAnimEffectPathRight = "MsoAnimEffect_MsoAnimEffectPathRight";
        
        public const string MsoAnimEffect_MsoAnimEffectPathRightTriangle = "MsoAnimEffect_MsoAnimEffectPathRightTriangle";
        
        /// <summary>
        /// PathSCurve1 and PathSCurve2 differ only in the final digit. PathSineWave follows them
        /// because, after the shared PathS, c comes before i.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectPathSCurve1 = "MsoAnimEffect_MsoAnimEffectPathSCurve1";
        
        public const string MsoAnimEffect_MsoAnimEffectPathSCurve2 = "MsoAnimEffect_MsoAnimEffectPathSCurve2";
        
        public const string MsoAnimEffect_MsoAnimEffectPathSineWave = "MsoAnimEffect_MsoAnimEffectPathSineWave";
        
        public const string MsoAnimEffect_MsoAnimEffectPathSpiralLeft = "MsoAnimEffect_MsoAnimEffectPathSpiralLeft";
        
        public const string MsoAnimEffect_MsoAnimEffectPathSpiralRight = "MsoAnimEffect_MsoAnimEffectPathSpiralRight";
        
        public const string MsoAnimEffect_MsoAnimEffectPathSpring = "MsoAnimEffect_MsoAnimEffectPathSpring";
        
        public const string MsoAnimEffect_MsoAnimEffectPathSquare = "MsoAnimEffect_MsoAnimEffectPathSquare";
        
        public const string MsoAnimEffect_MsoAnimEffectPathStairsDown = "MsoAnimEffect_MsoAnimEffectPathStairsDown";
        
        public const string MsoAnimEffect_MsoAnimEffectPathSwoosh = "MsoAnimEffect_MsoAnimEffectPathSwoosh";
        
        public const string MsoAnimEffect_MsoAnimEffectPathTeardrop = "MsoAnimEffect_MsoAnimEffectPathTeardrop";
        
        public const string MsoAnimEffect_MsoAnimEffectPathTrapezoid = "MsoAnimEffect_MsoAnimEffectPathTrapezoid";
        
        public const string MsoAnimEffect_MsoAnimEffectPathTurnDown = "MsoAnimEffect_MsoAnimEffectPathTurnDown";
        
        public const string MsoAnimEffect_MsoAnimEffectPathTurnRight = "MsoAnimEffect_MsoAnimEffectPathTurnRight";
        
        public const string MsoAnimEffect_MsoAnimEffectPathTurnUp = "MsoAnimEffect_MsoAnimEffectPathTurnUp";
        
        /// <summary>
        /// PathTurnUp precedes PathTurnUpRight because it is a prefix of it.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectPathTurnUpRight = "MsoAnimEffect_MsoAnimEffectPathTurnUpRight";
        
        public const string MsoAnimEffect_MsoAnimEffectPathUp = "MsoAnimEffect_MsoAnimEffectPathUp";
        
        public const string MsoAnimEffect_MsoAnimEffectPathVerticalFigure8 = "MsoAnimEffect_MsoAnimEffectPathVerticalFigure8";
        
        public const string MsoAnimEffect_MsoAnimEffectPathWave = "MsoAnimEffect_MsoAnimEffectPathWave";
        
        public const string MsoAnimEffect_MsoAnimEffectPathZigzag = "MsoAnimEffect_MsoAnimEffectPathZigzag";
        
        /// <summary>
        /// Peek follows the last Path key, PathZigzag, because the second letters compare a before
        /// e.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectPeek = "MsoAnimEffect_MsoAnimEffectPeek";
        
        public const string MsoAnimEffect_MsoAnimEffectPinwheel = "MsoAnimEffect_MsoAnimEffectPinwheel";
        
        public const string MsoAnimEffect_MsoAnimEffectPlus = "MsoAnimEffect_MsoAnimEffectPlus";
        
        public const string MsoAnimEffect_MsoAnimEffectRandomBars = "MsoAnimEffect_MsoAnimEffectRandomBars";
        
        /// <summary>
        /// RandomEffects is ordered by its text alone, so it falls between RandomBars and RiseUp.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectRandomEffects = "MsoAnimEffect_MsoAnimEffectRandomEffects";
        
        public const string MsoAnimEffect_MsoAnimEffectRiseUp = "MsoAnimEffect_MsoAnimEffectRiseUp";
        
        public const string MsoAnimEffect_MsoAnimEffectShimmer = "MsoAnimEffect_MsoAnimEffectShimmer";
        
        public const string MsoAnimEffect_MsoAnimEffectSling = "MsoAnimEffect_MsoAnimEffectSling";
        
        /// <summary>
        /// Spin comes first as a prefix of Spinner, and Spinner precedes Spiral because n comes
        /// before r.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectSpin = "MsoAnimEffect_MsoAnimEffectSpin";
        
        public const string MsoAnimEffect_MsoAnimEffectSpinner = "MsoAnimEffect_MsoAnimEffectSpinner";
        
        public const string MsoAnimEffect_MsoAnimEffectSpiral = "MsoAnimEffect_MsoAnimEffectSpiral";
        
        public const string MsoAnimEffect_MsoAnimEffectSplit = "MsoAnimEffect_MsoAnimEffectSplit";
        
        /// <summary>
        /// Stretch and Stretchy are separate keys that differ by one trailing letter.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectStretch = "MsoAnimEffect_MsoAnimEffectStretch";
        
        public const string MsoAnimEffect_MsoAnimEffectStretchy = "MsoAnimEffect_MsoAnimEffectStretchy";
        
        public const string MsoAnimEffect_MsoAnimEffectStrips = "MsoAnimEffect_MsoAnimEffectStrips";
        
        public const string MsoAnimEffect_MsoAnimEffectStyleEmphasis = "MsoAnimEffect_MsoAnimEffectStyleEmphasis";
        
        public const string MsoAnimEffect_MsoAnimEffectSwish = "MsoAnimEffect_MsoAnimEffectSwish";
        
        public const string MsoAnimEffect_MsoAnimEffectSwivel = "MsoAnimEffect_MsoAnimEffectSwivel";
        
        public const string MsoAnimEffect_MsoAnimEffectTeeter = "MsoAnimEffect_MsoAnimEffectTeeter";
        
        public const string MsoAnimEffect_MsoAnimEffectThinLine = "MsoAnimEffect_MsoAnimEffectThinLine";
        
        public const string MsoAnimEffect_MsoAnimEffectTransparency = "MsoAnimEffect_MsoAnimEffectTransparency";
        
        public const string MsoAnimEffect_MsoAnimEffectUnfold = "MsoAnimEffect_MsoAnimEffectUnfold";
        
        public const string MsoAnimEffect_MsoAnimEffectVerticalGrow = "MsoAnimEffect_MsoAnimEffectVerticalGrow";
        
        public const string MsoAnimEffect_MsoAnimEffectWave = "MsoAnimEffect_MsoAnimEffectWave";
        
        public const string MsoAnimEffect_MsoAnimEffectWedge = "MsoAnimEffect_MsoAnimEffectWedge";
        
        public const string MsoAnimEffect_MsoAnimEffectWheel = "MsoAnimEffect_MsoAnimEffectWheel";
        
        public const string MsoAnimEffect_MsoAnimEffectWhip = "MsoAnimEffect_MsoAnimEffectWhip";
        
        public const string MsoAnimEffect_MsoAnimEffectWipe = "MsoAnimEffect_MsoAnimEffectWipe";
        
        public const string MsoAnimEffect_MsoAnimEffectZip = "MsoAnimEffect_MsoAnimEffectZip";
        
        /// <summary>
        /// Zoom closes the MsoAnimEffect_ block, and the keys after it use other prefixes.
        /// </summary>
        public const string MsoAnimEffect_MsoAnimEffectZoom = "MsoAnimEffect_MsoAnimEffectZoom";
        
        /// <summary>
        /// This key shares its RibbonButtonAnimationSequence_ prefix with the _Image key in
        /// ResourcesExKeys. The two sit in different classes, so a caller must use the class that
        /// holds the key it needs.
        /// </summary>
        public const string RibbonButtonAnimationSequence_Label = "RibbonButtonAnimationSequence_Label";
        
        /// <summary>
        /// ValueKind_Delay and ValueKind_Duration share the ValueKind_ prefix. The
        /// ValueSettingKind_ keys also start with Value but sort after these, because k comes
        /// before s at the sixth letter.
        /// </summary>
        public const string ValueKind_Delay = "ValueKind_Delay";
        
        public const string ValueKind_Duration = "ValueKind_Duration";
        
        /// <summary>
        /// The four ValueSettingKind_ keys, Arithmetic, Custom, Geometric and Random, are ordered
        /// by suffix and close the class.
        /// </summary>
        public const string ValueSettingKind_Arithmetic = "ValueSettingKind_Arithmetic";
        
        public const string ValueSettingKind_Custom = "ValueSettingKind_Custom";
        
        public const string ValueSettingKind_Geometric = "ValueSettingKind_Geometric";
        
        public const string ValueSettingKind_Random = "ValueSettingKind_Random";
    }
}
