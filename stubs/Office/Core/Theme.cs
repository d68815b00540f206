// Stand-in for Office.Core (part of the Office interop assemblies): theme colour schemes, as this tree
// uses them.
using System.Collections;

namespace Microsoft.Office.Core
{
    public interface ThemeColor
    {
        int RGB { get; set; }
        MsoThemeColorSchemeIndex ThemeColorSchemeIndex { get; }
    }

    public interface ThemeColorScheme : IEnumerable
    {
        int Count { get; }
        ThemeColor Colors(MsoThemeColorSchemeIndex Index);
        void Load(string FileName);
        void Save(string FileName);
        int GetCustomColor(string Name);
    }
}
