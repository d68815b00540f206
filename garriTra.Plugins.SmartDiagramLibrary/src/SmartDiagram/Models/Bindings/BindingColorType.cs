/*
 * Names three shape parts, fill, line and text, that a color binding can address.
 */
using GalaSoft.MvvmLight;
using garriTra.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;

namespace garriTra.Plugins.SmartDiagram.Models.Bindings
{
    public enum BindingColorType
    {
        Fill,
        Line,
        Text
    }
}
