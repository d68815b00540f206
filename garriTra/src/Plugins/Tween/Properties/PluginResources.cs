namespace garriTra.Plugins.Tween.Properties
{
    /// <summary>
    /// Messages of the tween items, looked up in the plug-in's string table.
    /// </summary>
    public static class PluginResources
    {
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_1 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_1), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_2 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_2), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_3 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_3), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_4 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_4), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_5 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_5), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_6 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_6), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_7 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_7), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_8 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_8), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_9 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_9), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_10 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_10), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_11 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_11), Resources.Culture);
        public static string TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_12 => Resources.ResourceManager.GetString(nameof(TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_12), Resources.Culture);
    }
}
