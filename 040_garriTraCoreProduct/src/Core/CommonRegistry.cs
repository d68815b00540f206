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
        /// Built at type initialization from the product version; the public key token and the
        /// culture both use the same literal.
        /// </summary>
        static CommonRegistry()
        {
            AssemblyFullName = $"{Namespace}, Version={ProductInfos.VersionString}, Culture={PublicToken}, PublicKeyToken={PublicToken}";
        }
    }
}
