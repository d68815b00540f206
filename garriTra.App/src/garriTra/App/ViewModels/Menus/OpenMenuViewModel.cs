/*
 * Handles the Open menu click by asking the user for one presentation file in a modal dialog and
 * handing its path to OfficeHelper.OpenOfficeFile.
 */
using garriTra.App.Helpers;
using garriTra.Properties;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace garriTra.App.ViewModels.Menus
{
    public class OpenMenuViewModel : MenuViewModel
    {
        public OpenMenuViewModel() : base(MenuKind.Open)
        {
        }

        public override async Task OnClick()
        {
            var openFileDialog = new OpenFileDialog
            {
                Filter = Resources.PresentationFileFilter,
                Multiselect = false,
                CheckFileExists = true
            };
            // Cancelling opens nothing; CheckFileExists and no multiselect mean only one existing
            // file reaches OpenOfficeFile.
            if (openFileDialog.ShowDialog() != DialogResult.OK) return;
            OfficeHelper.OpenOfficeFile(openFileDialog.FileName);
            // The dialog and the open call run synchronously, and awaiting an already completed
            // task continues at once, so OnClick's task is finished when it returns.
            await Task.CompletedTask;
        }
    }
}
