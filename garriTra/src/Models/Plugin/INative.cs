namespace garriTra.Models.Plugin
{
    using garriTra.Models.Client;

    public interface INative
    {
        /// <summary>
        /// Data and Callback travel as plain strings, so the page and native side must agree on
        /// their encoding.
        /// </summary>
        record Body(string Name, string Data, string Callback);

        record Message(IBrowserHost Browser, Body Body);
    }
}
