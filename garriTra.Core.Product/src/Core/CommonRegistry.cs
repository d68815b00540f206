namespace garriTra.Core
{
    public static class CommonRegistry
    {
        public const string RuntimeVersion = "v4.0.30319";
        public const string Namespace = "garriTra";
        public const string PublicToken = "null";
        public const string Extension = ".Public";
        public static readonly string AssemblyFullName;

        /// <summary>
        /// Built at type initialization from the product version; the culture is neutral and the
        /// public key token uses the shared literal.
        /// </summary>
        static CommonRegistry()
        {
            AssemblyFullName = $"{Namespace}, Version={ProductInfos.VersionString}, Culture=neutral, PublicKeyToken={PublicToken}";
        }
    }
}
