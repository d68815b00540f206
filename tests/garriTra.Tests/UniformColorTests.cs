using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// UniformColor: the ribbon button is labelled from the plug-in's string table. Its view model
    /// and colour snapshots hold WPF brushes, so collecting and replacing colours does not run here.
    /// </summary>
    [Collection("container")]
    public class UniformColorTests
    {
        [Fact]
        public async Task The_ribbon_button_takes_its_label_from_the_plug_ins_string_table()
        {
            var (addin, _) = await AddinStart.StartWithNavigationAsync(new ApplicationClass());

            object target = null;
            var method = "GetLabel";
            addin.OnCallEvent("RibbonButtonUniformColor", null, null, ref target, ref method);
            Assert.IsType<Plugins.UniformColor.Plugin>(target);
            Assert.Equal("Uniform colour", addin.GetLabel(new RibbonControl("RibbonButtonUniformColor")));
        }
    }
}
