namespace garriTra.Plugins.Tween.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// The user settings.
    /// </summary>
    public class UserSettings
    {
        #region Fields

        /// <summary>
        /// The is advanced mode.
        /// </summary>
        private readonly bool isAdvancedMode;

        /// <summary>
        /// The tweens count.
        /// </summary>
        private readonly int tweensCount;

        /// <summary>
        /// The is add animations.
        /// </summary>
        private readonly bool isAddAnimations;

        /// <summary>
        /// The animation duration.
        /// </summary>
        private readonly double animationDuration;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettings"/> class.
        /// </summary>
        public UserSettings()
        {
            // Defaults, used when no saved settings are loaded: simple mode, ten steps, animations
            // on, and a duration of 0.01.
            this.isAdvancedMode = false;
            this.tweensCount = 10;
            this.isAddAnimations = true;
            this.animationDuration = 0.01;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettings"/> class.
        /// </summary>
        /// <param name="isAdvancedMode">
        /// The is advanced mode.
        /// </param>
        /// <param name="tweensCount">
        /// The tweens count.
        /// </param>
        /// <param name="isAddAnimations">
        /// The is add animations.
        /// </param>
        /// <param name="animationDuration">
        /// The animation duration.
        /// </param>
        [JsonConstructor]
        public UserSettings(bool isAdvancedMode, int tweensCount, bool isAddAnimations, double animationDuration)
        {
            // Json.NET uses this constructor, matching parameter names to the saved properties;
            // values are stored as given, without range checks.
            this.isAdvancedMode = isAdvancedMode;
            // Values are not checked here, so a step count of zero or below is kept as is.
            this.tweensCount = tweensCount;
            this.isAddAnimations = isAddAnimations;
            this.animationDuration = animationDuration;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether is advanced mode.
        /// </summary>
        public bool IsAdvancedMode => this.isAdvancedMode;

        /// <summary>
        /// Gets the tweens count.
        /// </summary>
        public int TweensCount => this.tweensCount;

        /// <summary>
        /// Gets a value indicating whether is add animations.
        /// </summary>
        public bool IsAddAnimations => this.isAddAnimations;

        /// <summary>
        /// Gets the animation duration.
        /// </summary>
        public double AnimationDuration => this.animationDuration;

        #endregion
    }
}
