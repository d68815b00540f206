/*
 * Holds what one COM class's registry entries need: its type, ProgId, braced CLSID string, display
 * name and assembly version.
 */
using System;

namespace garriTra.RegAsm.Shared
{
    public class ComDetail
    {
        public ComDetail(Type type, string prodId, string guid, string name, string version)
        {
            ProdId = prodId;
            Name = name;
            Guid = guid;
            Type = type;
            Version = version;
        }

        /// <summary>
        /// Leaves Type, Name and Version null, because removal needs only the ProgId and CLSID.
        /// </summary>
        public ComDetail(string prodId, string guid)
        {
            ProdId = prodId;
            Guid = guid;
        }

        public Type Type { get; }
        public string ProdId { get; }
        public string Guid { get; }
        public string Version { get; }
        public string Name { get; }
    }
}
