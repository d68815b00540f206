namespace garriTra.Helpers.ComHelper
{
    /// <summary>
    /// Names of the Office object properties read late-bound through InvokeHelper.
    /// </summary>
    public static class PropertyNames
    {
        public const string Shapes = "Shapes";
    }
}
