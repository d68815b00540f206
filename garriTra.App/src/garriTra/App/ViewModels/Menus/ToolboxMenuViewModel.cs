/*
 * Toolbox menu entry that, when clicked, starts the toolkit file at the product path and ignores
 * any exception raised while starting it.
 */
using garriTra.Core;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace garriTra.App.ViewModels.Menus
{
    public class ToolboxMenuViewModel : MenuViewModel
    {
        public ToolboxMenuViewModel() : base(MenuKind.Toolbox, false)
        {
        }

        public async override Task OnClick()
        {
            try
            {
                try
                {
                    Process.Start(ProductPaths.ToolkitFilePath);
                }
                catch (Exception) { }
            }
            finally
            {
                // Awaiting an already completed task finishes at once, so the click handler never
                // waits.
                await Task.CompletedTask;
            }
        }
    }
}
