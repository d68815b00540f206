/*
 * Attribute that tags a class with an integer index, read back through Index.
 */
using System;

namespace garriTra.Models.Plugin
{
    public class PluginAttribute : Attribute
    {
        private readonly int _index;

        public PluginAttribute(int index)
        {
            _index = index;
        }

        public int Index => _index;
    }
}
