namespace garriTra.Plugin.AddRemoveWatermark
{
    public static class Constants
    {
        /// <summary>
        /// The tag value every added watermark shape carries; the remove page groups shapes by it.
        /// </summary>
        public const string Watermark = "lorneRix.AddRemoveWatermark";
    }
}
