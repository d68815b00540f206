/*
 * Rates a presentation on its theme colors. Validate returns true only when the slide master's
 * theme matches none of two fixed color lists, and Solve opens a color scheme view from another
 * plugin.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using Vanara.Extensions.Reflection;

namespace garriTra.Plugins.PresentationRating.Model;

public class ColorRatingItem : RatingItem
{
    /// <summary>
    /// Two lists of ten RGB integers each; Validate returns false if the theme contains every value
    /// of any one list.
    /// </summary>
    private readonly List<List<int>> _positions;
    
    public ColorRatingItem() : base(RatingKind.Color)
    {
        _positions =
        [
            [
                0xFFFFFF, 0x000000, 0xE6E6E7, 0x6A5444, 0xC47244, 0x317DED, 0xA5A5A5, 0x00C0FF, 0xD59B5B, 0x47AD70
            ],
            [
                0xFFFFFF, 0x000000, 0xE1ECEE, 0x7D491F, 0xBD814F, 0x4D50C0, 0x59BB9B, 0xA26480, 0xC6AC4B, 0x4696F7
            ]
        ];
    }

    protected override bool Validate(Presentation? presentation, PresentationDocument document)
    {
        var theme = presentation!.SlideMaster.Theme.ThemeColorScheme;
        
        var themeColors = OfficeColorHelper.ColorSchemeIndexes.Select(index => theme.Colors(index).RGB);
        return _positions.All(colors => colors.Except(themeColors).Any());
    }

    protected override async Task Solve()
    {
        var plugin = Mvx.IoCProvider.Resolve<IAddin>().GetPlugin("garriTra.Plugins.Libraries.Plugin");

        // The method is invoked by name with one empty-string argument; if the plugin is missing
        // or the call yields no task, Solve does nothing.
        Task? task = plugin == null ? null : plugin.InvokeMethod<Task>("ShowColorSchemeAsync", new object[] { "" });
        if (task != null)
        {
            await task;
        }
    }
}
