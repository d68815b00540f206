namespace garriTra.Models.Session
{
    /// <summary>
    /// Shared id and name pair; the id is a string here, unlike the int ids on products.
    /// </summary>
    public interface INameWithId
    {
        /// <summary>
        /// Id
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Name
        /// </summary>
        string Name { get; }
    }
}
