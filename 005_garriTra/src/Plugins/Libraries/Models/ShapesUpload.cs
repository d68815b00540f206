using System.IO;
using TFile = System.IO.File;
using TDirectory = System.IO.Directory;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.Libraries.Shared;
using garriTra.Shared.Helpers;
using garriTra.Helpers;

namespace garriTra.Plugins.Libraries.Models
{
    /// <summary>
    /// Declares no members of its own; all behaviour is inherited from Upload.
    /// </summary>
    public record ShapesUpload : Upload
    {
    }

}
