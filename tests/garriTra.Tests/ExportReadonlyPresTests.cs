using System.Linq;
using garriTra.Models.Plugin;
using garriTra.Plugins.ExportReadonlyPres.ViewModels;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// ExportReadonlyPres: the export asks for a file in the Windows save dialog and locks the copy
    /// behind the WPF busy dialog, so what runs here are the rules the window rests on.
    /// </summary>
    [Collection("container")]
    public class ExportReadonlyPresTests
    {
        public ExportReadonlyPresTests()
        {
            AddinStart.NewPluginContainer();
        }

        [Fact]
        public void Export_needs_a_password_or_the_content_lock()
        {
            var viewModel = new ExportReadonlyPresentationViewModel();
            Assert.True(viewModel.ExportCommand.CanExecute());

            viewModel.IsPasswordProtectChecked = false;
            Assert.True(viewModel.ExportCommand.CanExecute());
            viewModel.IsContentLockChecked = false;
            Assert.False(viewModel.ExportCommand.CanExecute());
            viewModel.IsPasswordProtectChecked = true;
            Assert.True(viewModel.ExportCommand.CanExecute());
        }

        [Fact]
        public void The_window_opens_with_a_random_password_of_sixteen_letters_and_digits_that_can_be_renewed()
        {
            var viewModel = new ExportReadonlyPresentationViewModel();
            var first = viewModel.Password;
            Assert.Equal(16, first.Length);
            Assert.True(first.All(char.IsLetterOrDigit));

            viewModel.GetNewPasswordCommand.Execute();
            Assert.Equal(16, viewModel.Password.Length);
            Assert.NotEqual(first, viewModel.Password);
        }
    }
}
