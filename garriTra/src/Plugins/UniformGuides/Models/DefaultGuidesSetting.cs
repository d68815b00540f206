/*
 * Builds the built-in guide styles as a new collection of four Kind.System entries on each call,
 * so callers can edit or add to it without affecting any other copy.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using garriTra.Plugins.UniformGuides.Properties;

namespace garriTra.Plugins.UniformGuides.Models
{
    public static class DefaultGuidesSetting
    {
        public static ObservableCollection<GuidesSettingsWithName> Value()
        {
            // Arguments are header, top, footer, bottom, side, interval; all four styles use zero
            // top and bottom margins, so those margin guides fall at fractions 0 and 1 and
            // GuidesFactory skips them.
            return new ObservableCollection<GuidesSettingsWithName>(new List<GuidesSettingsWithName>(new[]
            {
                new GuidesSettingsWithName("GuidesStyle_Normal", Resources.GuidesStyle_Normal, Kind.System, new GuidesSetting(15, 0, 09, 0, 5.5, 1.5)),
                new GuidesSettingsWithName("GuidesStyle_Narrow", Resources.GuidesStyle_Narrow, Kind.System, new GuidesSetting(10, 0, 05, 0, 2.5, 1.0)),
                new GuidesSettingsWithName("GuidesStyle_Moderate", Resources.GuidesStyle_Moderate, Kind.System, new GuidesSetting(13, 0, 06, 0, 4.0, 1.5)),
                new GuidesSettingsWithName("GuidesStyle_Wide", Resources.GuidesStyle_Wide, Kind.System, new GuidesSetting(15, 0, 09, 0, 5.5, 2.5))
            }));
        }
    }
}
