/*
 * Checks whether an assembly, either loaded or given by file path, is signed with one specific
 * public key token, by comparing its token bytes in order with a stored value.
 */
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace garriTra.Helpers.StrongNameHelper
{
    public static class StrongNameHelper
    {
        private static readonly byte[] PublicKeyToken = JsonConvert.DeserializeObject<byte[]>("\"LuIxsvj2KFA=\"");

        public static bool Valid(Assembly assembly)
        {
            return HasExpectedPublicKeyToken(assembly.GetName());
        }

        public static bool Valid(string assemblyFilePath)
        {
            return HasExpectedPublicKeyToken(AssemblyName.GetAssemblyName(assemblyFilePath));
        }

        /// <summary>
        /// A null token fails the check instead of throwing.
        /// </summary>
        private static bool HasExpectedPublicKeyToken(AssemblyName assemblyName)
        {
            byte[] token = assemblyName.GetPublicKeyToken();

            return token != null && token.SequenceEqual(PublicKeyToken);
        }
    }
}
