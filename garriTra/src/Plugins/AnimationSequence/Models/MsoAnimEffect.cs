namespace garriTra.Plugins.AnimationSequence.Models
{
    /// <summary>
    /// Values mirror the PowerPoint interop effect numbers and are cast across, so never renumber a
    /// member; only the numbers count, declaration order does not.
    /// </summary>
    public enum MsoAnimEffect
    {
        /// <summary>
        /// Zero is the fallback for effects with no named member here.
        /// </summary>
        MsoAnimEffectCustom = 0,
        MsoAnimEffectAppear = 1,

        /// <summary>  飞入(可退出）  </summary>
        MsoAnimEffectFly = 2,

        /// <summary>  Blinds  </summary>
        MsoAnimEffectBlinds = 3,

        /// <summary>  Box  </summary>
        MsoAnimEffectBox = 4,

        /// <summary>  Checkerboard  </summary>
        MsoAnimEffectCheckerboard = 5,

        /// <summary>  Circle  </summary>
        MsoAnimEffectCircle = 6,

        /// <summary>  Crawl  </summary>
        MsoAnimEffectCrawl = 7,

        /// <summary>  Diamond  </summary>
        MsoAnimEffectDiamond = 8,

        /// <summary>  Dissolve  </summary>
        MsoAnimEffectDissolve = 9,

        /// <summary>  Fade in  </summary>
        MsoAnimEffectFade = 10,

        /// <summary>  Flash  </summary>
        MsoAnimEffectFlashOnce = 11,

        /// <summary>  Peek  </summary>
        MsoAnimEffectPeek = 12,

        /// <summary>  Plus  </summary>
        MsoAnimEffectPlus = 13,

        /// <summary>  Random  </summary>
        MsoAnimEffectRandomBars = 14,

        /// <summary>  Spiral  </summary>
        MsoAnimEffectSpiral = 15,

        /// <summary>  Split  </summary>
        MsoAnimEffectSplit = 16,

        /// <summary>  Stretch  </summary>
        MsoAnimEffectStretch = 17,

        /// <summary>  Strips  </summary>
        MsoAnimEffectStrips = 18,

        /// <summary>  Swivel  </summary>
        MsoAnimEffectSwivel = 19,

        /// <summary>  Wedge  </summary>
        MsoAnimEffectWedge = 20,

        /// <summary>  Wheel  </summary>
        MsoAnimEffectWheel = 21,

        /// <summary>  擦除(可退出）  </summary>
        MsoAnimEffectWipe = 22,

        /// <summary>  Zoom  </summary>
        MsoAnimEffectZoom = 23,

        /// <summary>  Random effects  </summary>
        MsoAnimEffectRandomEffects = 24,

        /// <summary>  强调(Emphasis) Boomerang  </summary>
        MsoAnimEffectBoomerang = 25,

        /// <summary>  强调(Emphasis) Bounce  </summary>
        MsoAnimEffectBounce = 26,

        /// <summary>  强调(Emphasis) Color Reveal  </summary>
        MsoAnimEffectColorReveal = 27,

        /// <summary>  退出(Exit) Credits  </summary>
        MsoAnimEffectCredits = 28,

        /// <summary>  强调(Emphasis) Ease In  </summary>
        MsoAnimEffectEaseIn = 29,

        /// <summary>  强调(Emphasis) Float  </summary>
        MsoAnimEffectFloat = 30,

        /// <summary>   强调(Emphasis) Grow & Turn</summary> 
        MsoAnimEffectGrowAndTurn = 31,

        /// <summary>   强调(Emphasis) Light Speed </summary>
        MsoAnimEffectLightSpeed = 32,

        /// <summary>   强调(Emphasis) Pinwheel</summary>
        MsoAnimEffectPinwheel = 33,

        /// <summary>   强调(Emphasis) Rise Up</summary>
        MsoAnimEffectRiseUp = 34,

        /// <summary>   强调(Emphasis) Swish</summary>
        MsoAnimEffectSwish = 35,

        /// <summary>   强调(Emphasis) Thin Line</summary>
        MsoAnimEffectThinLine = 36,

        /// <summary>   强调(Emphasis) Unfold</summary>
        MsoAnimEffectUnfold = 37,

        /// <summary>   强调(Emphasis) Whip</summary>
        MsoAnimEffectWhip = 38,

        /// <summary>   动态路径(Motion Path) Ascend</summary>
        MsoAnimEffectAscend = 39,

        /// <summary>   强调(Emphasis) Center Revolve</summary>
        MsoAnimEffectCenterRevolve = 40,

        /// <summary>   强调(Emphasis) Faded Swivel</summary>
        MsoAnimEffectFadedSwivel = 41,

        /// <summary>   动态路径(Motion Path) Descend</summary>
        MsoAnimEffectDescend = 42,

        /// <summary>   动态路径(Motion Path) Sling</summary>
        MsoAnimEffectSling = 43,

        /// <summary>   强调(Emphasis) Spinner</summary>
        MsoAnimEffectSpinner = 44,

        /// <summary>   强调(Emphasis) Stretchy</summary>
        MsoAnimEffectStretchy = 45,

        /// <summary>   强调(Emphasis) Zip</summary>
        MsoAnimEffectZip = 46,

        /// <summary>   动态路径(Motion Path) Arc Up</summary>
        MsoAnimEffectArcUp = 47,

        /// <summary>   强调(Emphasis) Faded Zoom</summary>
        MsoAnimEffectFadedZoom = 48,

        /// <summary>   强调(Emphasis) Glide</summary>
        MsoAnimEffectGlide = 49,

        /// <summary>   退出(Exit) Expand</summary>
        MsoAnimEffectExpand = 50,

        /// <summary>   强调(Emphasis) Flip</summary>
        MsoAnimEffectFlip = 51,

        /// <summary>   退出(Exit) Shimmer</summary>
        MsoAnimEffectShimmer = 52,

        /// <summary>   退出(Exit) Fold</summary>
        MsoAnimEffectFold = 53,

        /// <summary>   强调(Emphasis) Change Fill Color</summary>
        MsoAnimEffectChangeFillColor = 54,

        /// <summary>   强调(Emphasis) Change font</summary>
        MsoAnimEffectChangeFont = 55,

        /// <summary>   强调(Emphasis) Change Font Color</summary>
        MsoAnimEffectChangeFontColor = 56,

        /// <summary>   强调(Emphasis) Change Font Size</summary>
        MsoAnimEffectChangeFontSize = 57,

        /// <summary>   强调(Emphasis) Change Font Style</summary>
        MsoAnimEffectChangeFontStyle = 58,

        /// <summary>   强调(Emphasis) Grow Shrink</summary>
        MsoAnimEffectGrowShrink = 59,

        /// <summary>   强调(Emphasis) Change Line Color</summary>
        MsoAnimEffectChangeLineColor = 60,

        /// <summary>   强调(Emphasis) Spin</summary>
        MsoAnimEffectSpin = 61,

        /// <summary>   强调(Emphasis) Transparency</summary>
        MsoAnimEffectTransparency = 62,

        /// <summary>   强调(Emphasis) Bold Flash</summary>
        MsoAnimEffectBoldFlash = 63,

        /// <summary>   退出(Exit) Blast</summary>
        MsoAnimEffectBlast = 64,

        /// <summary>   强调(Emphasis) Bold Reveal</summary>
        MsoAnimEffectBoldReveal = 65,

        /// <summary>  动作路径(Action Paths) Brush On Color </summary>
        MsoAnimEffectBrushOnColor = 66,

        /// <summary>  动作路径(Action Paths) Brush On Underline </summary>
        MsoAnimEffectBrushOnUnderline = 67,

        /// <summary>  动作路径(Action Paths) Color Blend </summary>
        MsoAnimEffectColorBlend = 68,

        /// <summary>  动作路径(Action Paths) Color Wave </summary>
        MsoAnimEffectColorWave = 69,

        /// <summary>  动作路径(Action Paths) Complementary Color </summary>
        MsoAnimEffectComplementaryColor = 70,

        /// <summary>  动作路径(Action Paths) Complementary Color 2 </summary>
        MsoAnimEffectComplementaryColor2 = 71,

        /// <summary>  动作路径(Action Paths) Contrasting Color </summary>
        MsoAnimEffectContrastingColor = 72,

        /// <summary>  动作路径(Action Paths) Darken </summary>
        MsoAnimEffectDarken = 73,

        /// <summary>  动作路径(Action Paths) Desaturate </summary>
        MsoAnimEffectDesaturate = 74,

        /// <summary>  动作路径(Action Paths) Flash Bulb </summary>
        MsoAnimEffectFlashBulb = 75,

        /// <summary>  动作路径(Action Paths) Flicker </summary>
        MsoAnimEffectFlicker = 76,

        /// <summary>  动作路径(Action Paths) Grow With Color </summary>
        MsoAnimEffectGrowWithColor = 77,

        /// <summary>  动作路径(Action Paths) Lighten </summary>
        MsoAnimEffectLighten = 78,

        /// <summary>  动作路径(Action Paths) Style Emphasis </summary>
        MsoAnimEffectStyleEmphasis = 79,

        /// <summary>  动作路径(Action Paths) Teeter </summary>
        MsoAnimEffectTeeter = 80,

        /// <summary>  动作路径(Action Paths) Vertical Grow </summary>
        MsoAnimEffectVerticalGrow = 81,

        /// <summary>  动作路径(Action Paths) Wave </summary>
        MsoAnimEffectWave = 82,

        /// <summary>  播放(MediaCall) Media Play </summary>
        MsoAnimEffectMediaPlay = 83,

        /// <summary>  播放(MediaCall) Stop Media  </summary>
        MsoAnimEffectMediaStop = 85,

        /// <summary>  动态路径(Motion Path) Circle </summary>
        MsoAnimEffectPathCircle = 86,

        /// <summary>  动态路径(Motion Path) Right Triangle</summary>
        MsoAnimEffectPathRightTriangle = 87,

        /// <summary>  动态路径(Motion Path) Diamond  </summary>
        MsoAnimEffectPathDiamond = 88,

        /// <summary>  动态路径(Motion Path) Hexagon </summary>
        MsoAnimEffectPathHexagon = 89,

        /// <summary>  动态路径(Motion Path) 5-Point Star </summary>
        MsoAnimEffectPath5PointStar = 90,

        /// <summary>  动态路径(Motion Path) Crescent Moon </summary>
        MsoAnimEffectPathCrescentMoon = 91,

        /// <summary>  动态路径(Motion Path) Square </summary>
        MsoAnimEffectPathSquare = 92,

        /// <summary>  动态路径(Motion Path) Trapezoid </summary>
        MsoAnimEffectPathTrapezoid = 93,

        /// <summary>  动态路径(Motion Path) Heart </summary>
        MsoAnimEffectPathHeart = 94,

        /// <summary>  动态路径(Motion Path) Octagon </summary>
        MsoAnimEffectPathOctagon = 95,

        /// <summary>  动态路径(Motion Path) 6-Point Star </summary>
        MsoAnimEffectPath6PointStar = 96,

        /// <summary>  动态路径(Motion Path) FootBall </summary>
        MsoAnimEffectPathFootball = 97,

        /// <summary>  动态路径(Motion Path) Equal Triangle </summary>
        MsoAnimEffectPathEqualTriangle = 98,

        /// <summary>  动态路径(Motion Path) Parallelogram </summary>
        MsoAnimEffectPathParallelogram = 99,

        /// <summary>  动态路径(Motion Path) Pentagon  </summary>
        MsoAnimEffectPathPentagon = 100,

        /// <summary>  动态路径(Motion Path) 4-Point Star  </summary>
        MsoAnimEffectPath4PointStar = 101,

        /// <summary>  动态路径(Motion Path) 8-Point Star  </summary>
        MsoAnimEffectPath8PointStar = 102,

        /// <summary>  动态路径(Motion Path) TearDrop  </summary>
        MsoAnimEffectPathTeardrop = 103,

        /// <summary>  动态路径(Motion Path) Pointy Star  </summary>
        MsoAnimEffectPathPointyStar = 104,

        /// <summary>  动态路径(Motion Path) Curved Square  </summary>
        MsoAnimEffectPathCurvedSquare = 105,

        /// <summary>  动态路径(Motion Path) Curved X  </summary>
        MsoAnimEffectPathCurvedX = 106,

        /// <summary>  动态路径(Motion Path) Vertical 8 Figure  </summary>
        MsoAnimEffectPathVerticalFigure8 = 107,

        /// <summary>  动态路径(Motion Path) Curvy Star  </summary>
        MsoAnimEffectPathCurvyStar = 108,

        /// <summary>  动态路径(Motion Path) Loop de Loop  </summary>
        MsoAnimEffectPathLoopdeLoop = 109,

        /// <summary>  动态路径(Motion Path) Buzzsaw </summary>
        MsoAnimEffectPathBuzzsaw = 110,

        /// <summary>  动态路径(Motion Path) Horizontal Figure 8  </summary>
        MsoAnimEffectPathHorizontalFigure8 = 111,

        /// <summary>  动态路径(Motion Path) Peanut  </summary>
        MsoAnimEffectPathPeanut = 112,

        /// <summary>  动态路径(Motion Path) Figure 8 Four  </summary>
        MsoAnimEffectPathFigure8Four = 113,

        /// <summary>  动态路径(Motion Path) Neutron  </summary>
        MsoAnimEffectPathNeutron = 114,

        /// <summary>  动态路径(Motion Path) Swoosh </summary>
        MsoAnimEffectPathSwoosh = 115,

        /// <summary>  动态路径(Motion Path) Bean </summary>
        MsoAnimEffectPathBean = 116,

        /// <summary>  动态路径(Motion Path) Plus</summary>
        MsoAnimEffectPathPlus = 117,

        /// <summary>  动态路径(Motion Path) Inverted Triangle</summary>
        MsoAnimEffectPathInvertedTriangle = 118,

        /// <summary>  动态路径(Motion Path) Inverted Square</summary>
        MsoAnimEffectPathInvertedSquare = 119,

        /// <summary>  动态路径(Motion Path) Left</summary>
        MsoAnimEffectPathLeft = 120,

        /// <summary>  动态路径(Motion Path) Right Down</summary>
        MsoAnimEffectPathTurnRight = 121,

        /// <summary>  动态路径(Motion Path) Arc Down</summary>
        MsoAnimEffectPathArcDown = 122,

        /// <summary>  动态路径(Motion Path) Zigzag</summary>
        MsoAnimEffectPathZigzag = 123,

        /// <summary>  动态路径(Motion Path) SCurve 2</summary>
        MsoAnimEffectPathSCurve2 = 124,

        /// <summary>  动态路径(Motion Path) Sine Wave</summary>
        MsoAnimEffectPathSineWave = 125,

        /// <summary>  动态路径(Motion Path) Bounce Left</summary>
        MsoAnimEffectPathBounceLeft = 126,

        /// <summary>  动态路径(Motion Path) Down</summary>
        MsoAnimEffectPathDown = 127,

        /// <summary>  动态路径(Motion Path) Down Right</summary>
        MsoAnimEffectPathTurnUp = 128,

        /// <summary>  动态路径(Motion Path) Arc Up</summary>
        MsoAnimEffectPathArcUp = 129,

        /// <summary>  动态路径(Motion Path) Heartbeat</summary>
        MsoAnimEffectPathHeartbeat = 130,

        /// <summary>  动态路径(Motion Path) Spiral Right</summary>
        MsoAnimEffectPathSpiralRight = 131,

        /// <summary>  动态路径(Motion Path) Wave</summary>
        MsoAnimEffectPathWave = 132,

        /// <summary>  动态路径(Motion Path) Curvy Left</summary>
        MsoAnimEffectPathCurvyLeft = 133,

        /// <summary>  动态路径(Motion Path) Diagonal Down Right</summary>
        MsoAnimEffectPathDiagonalDownRight = 134,

        /// <summary>  动态路径(Motion Path) Turn Down Right</summary>
        MsoAnimEffectPathTurnDown = 135,

        /// <summary>  动态路径(Motion Path) Arc Left</summary>
        MsoAnimEffectPathArcLeft = 136,

        /// <summary>  动态路径(Motion Path) Funnel</summary>
        MsoAnimEffectPathFunnel = 137,

        /// <summary>  动态路径(Motion Path) Spring</summary>
        MsoAnimEffectPathSpring = 138,

        /// <summary>  动态路径(Motion Path) Bounce Right</summary>
        MsoAnimEffectPathBounceRight = 139,

        /// <summary>  动态路径(Motion Path) Spiral Left</summary>
        MsoAnimEffectPathSpiralLeft = 140,

        /// <summary>  动态路径(Motion Path) Diagonal Up Right</summary>
        MsoAnimEffectPathDiagonalUpRight = 141,

        /// <summary>  动态路径(Motion Path) Right Up</summary>
        MsoAnimEffectPathTurnUpRight = 142,

        /// <summary>  动态路径(Motion Path) Arc Right</summary>
        MsoAnimEffectPathArcRight = 143,

        /// <summary>  动态路径(Motion Path) SCurve 1</summary>
        MsoAnimEffectPathSCurve1 = 144,

        /// <summary>  动态路径(Motion Path) Decaying Wave</summary>
        MsoAnimEffectPathDecayingWave = 145,

        /// <summary>  动态路径(Motion Path) Curvy Right</summary>
        MsoAnimEffectPathCurvyRight = 146,

        /// <summary>  动态路径(Motion Path) Stairs Down</summary>
        MsoAnimEffectPathStairsDown = 147,

        /// <summary>  动态路径(Motion Path) Up</summary>
        MsoAnimEffectPathUp = 148,

        /// <summary>  动态路径(Motion Path) Right</summary>
        MsoAnimEffectPathRight = 149,

        /// <summary>  播放(MediaCall) Media Play to frame</summary>
        MsoAnimEffectMediaPlayFromBookmark = 150,

        /// <summary>  播放(MediaCall) Media Pause  </summary>
        MsoAnimEffectMediaPause = 84,
    }
}
