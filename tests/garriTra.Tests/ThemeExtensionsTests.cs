/*
 * Tests exercise helpers of the theme-extensions part. They cover the slide-range parser (reached
 * by reflection), view model ids and parents, navigation by URI, error logging, page tracking, the
 * help command, dialog models that follow the active presentation, and task pane sizes read from
 * settings. Tests that need services build the container through NewContainer, so dialog
 * coordinators and the test's client resolve from it. The small private classes at the end give
 * the helpers concrete types to work on, and their names decide expected ids such as "Sample".
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using AddinExpress.PP;
using garriTra.Models.Session;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Core.Controls.DialogWindows;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xunit;
using MvxRequest = MvvmCross.ViewModels.MvxViewModelRequest;

namespace garriTra.Tests
{
    /// <summary>
    /// The plain jobs of garriTra.Theme.Extensions (064): the slide-range expression, the view
    /// model helper's error handling and help command, page tracking, the dialog models that follow
    /// PowerPoint, and the saved size of its PowerPoint task panes.
    /// </summary>
    [Collection("container")]
    public class ThemeExtensionsTests
    {
        // RegexHelper is internal; it is reached through reflection (Mono cannot read the part's
        // assembly attributes, which name WPF's ThemeInfo, to grant access to internals).
        private static readonly Type RegexHelper =
            typeof(MetroMvxViewModelHelper).Assembly.GetType("garriTra.Theme.Extensions.Helpers.RegexHelper", true);

        /// <summary>
        /// The method is static, so Invoke gets null as its target; the boxed result is cast back
        /// to bool.
        /// </summary>
        private static bool Check(string text) =>
            (bool)RegexHelper.GetMethod("Check").Invoke(null, new object[] { text });

        /// <summary>
        /// The result is read as IEnumerable&lt;int&gt; and copied to an array, so Assert.Equal
        /// compares the elements in order.
        /// </summary>
        private static int[] GetSlideRange(string text) =>
            ((IEnumerable<int>)RegexHelper.GetMethod("GetSlideRangeFromExpression").Invoke(null, new object[] { text })).ToArray();

        /// <summary>
        /// Empty and null count as valid, and spaces around the whole expression are accepted. A
        /// space after a comma, a trailing comma and a letter in place of a number are rejected.
        /// </summary>
        [Theory]
        [InlineData("1,3-5", true)]
        [InlineData(" 2 ", true)]
        [InlineData("", true)]
        [InlineData(null, true)]
        [InlineData("1,", false)]
        [InlineData("1, 3", false)]
        [InlineData("a-3", false)]
        public void SlideRangeExpressionIsChecked(string text, bool valid)
        {
            Assert.Equal(valid, Check(text));
        }

        [Fact]
        public void SlideRangeExpressionGivesRangesThenSingleNumbers()
        {
            // Ranges are expanded first and single numbers follow, so "1,3-5" gives 3, 4, 5 and
            // then 1. The reversed range 5-3 still comes out ascending, and a doubled comma gives
            // no slides at all.
            Assert.Equal(new[] { 3, 4, 5, 1 }, GetSlideRange("1,3-5"));
            Assert.Equal(new[] { 3, 4, 5 }, GetSlideRange("5-3"));
            Assert.Empty(GetSlideRange("1,,2"));
        }

        [Fact]
        public void ViewModelIdDropsTheViewModelSuffix()
        {
            // GetId strips the ViewModel suffix from the type name, so SampleViewModel becomes
            // Sample.
            Assert.Equal("Sample", new SampleViewModel().GetId());
        }

        [Fact]
        public void ParentOfANestedModelIsTheOutermostModel()
        {
            // The parent chain is followed up to the model that has no ParentViewModel, so a model
            // without a parent is its own parent.
            var top = new SampleChildViewModel();
            var child = new SampleChildViewModel { ParentViewModel = top };

            Assert.Same(top, child.GetParent());
            Assert.Same(top, top.GetParent());
        }

        [Fact]
        public async Task ALornerixPathNavigatesToTheViewModelOfThatNameWithItsQuery()
        {
            MvxRequest shown = null;
            var dispatcher = new Mock<MvvmCross.Views.IMvxViewDispatcher>();
            // The request handed to the dispatcher is captured so its type and parameters can be
            // checked; the loader returns a SampleViewModel for any request.
            dispatcher.Setup(d => d.ShowViewModel(It.IsAny<MvxRequest>())).Callback<MvxRequest>(r => shown = r).ReturnsAsync(true);
            var loader = new Mock<IMvxViewModelLoader>();
            loader.Setup(l => l.LoadViewModel(It.IsAny<MvxRequest>(), null, It.IsAny<MvvmCross.Navigation.EventArguments.IMvxNavigateEventArgs>())).Returns(new SampleViewModel());
            var navigation = new garriTra.Themes.Extensions.Mvx.Navigation.MetroMvxNavigationService(loader.Object, dispatcher.Object, MvxIoCProvider.Initialize());

            // The URI host names the view model type and the query becomes the request's parameter
            // values, here type=icon. A name that matches no view model makes Navigate return
            // false.
            Assert.True(await navigation.Navigate(new Uri("lornerix://SampleViewModel/?type=icon")));
            Assert.Equal(typeof(SampleViewModel), shown.ViewModelType);
            Assert.Equal("icon", shown.ParameterValues["type"]);
            Assert.False(await navigation.Navigate("lornerix://NoSuchViewModel"));
        }

        [Fact]
        public async Task TryLogsAndSwallowsTheFailure()
        {
            // Singletons are cleared and a new container is made, so the recording log is the
            // IMvxLog that Try resolves.
            MvxSingleton.ClearAllSingletons();
            var ioc = MvxIoCProvider.Initialize();
            var log = new RecordingLog();
            ioc.RegisterSingleton<IMvxLog>(log);
            var failure = new InvalidOperationException("boom");

            // The awaited call completes without throwing; the failure shows up only as the single
            // log entry.
            await MetroMvxViewModelHelper.Try(null, () => Task.FromException(failure), "fail to apply");

            var entry = Assert.Single(log.Entries);
            Assert.Equal(MvxLogLevel.Fatal, entry.Level);
            Assert.Equal("fail to apply", entry.Message);
            Assert.Same(failure, entry.Exception);
        }

        /// <summary>
        /// A container with no dialog coordinators (dialogs are WPF) and the given web client.
        /// </summary>
        private static IMvxIoCProvider NewContainer(IClient client)
        {
            // The container is made with its own mock of the session-side IClient. The client
            // passed in is registered afterwards, and the two coordinators are registered to
            // resolve to null.
            var ioc = AddinStart.NewContainer(new Mock<garriTra.Models.Client.Session.IClient>().Object);
            ioc.RegisterSingleton<IDialogCoordinator>(() => null);
            ioc.RegisterSingleton<IDialogWindowCoordinator>(() => null);
            ioc.RegisterSingleton(client);
            return ioc;
        }

        [Fact]
        public async Task DialogModelTracksItsPageWhileActiveAndNoPageAfter()
        {
            var tracker = new Mock<ITracker>();
            var client = new Mock<IClient>();
            client.Setup(c => c.Tracker).Returns(tracker.Object);
            NewContainer(client.Object);
            var model = new SampleDialogViewModel();

            // Tracking sends the model's id, SampleDialog, and untracking sends null, so no page
            // stays tracked once the model is inactive.
            await model.TrackViewModel();
            await model.UntrackViewModel();

            tracker.Verify(t => t.TrackPage("SampleDialog"), Times.Once);
            tracker.Verify(t => t.TrackPage(null), Times.Once);
        }

        [Fact]
        public async Task HelpCommandAsksTheClientForTheHelpOfTheViewModel()
        {
            var client = new Mock<IClient>();
            // The client's task is held open, so the command can be seen still running until the
            // help request completes.
            var help = new TaskCompletionSource<bool>();
            client.Setup(c => c.GetHelp("Sample", "window")).Returns(help.Task);
            NewContainer(client.Object);

            // The command is cast to MvxAsyncCommand to get a task from ExecuteAsync that
            // completes together with the command.
            var running = ((MvxAsyncCommand<IMvxViewModel>)MetroMvxViewModelHelper.GetHelpCommand).ExecuteAsync(new SampleViewModel());

            Assert.False(running.IsCompleted);
            help.SetResult(true);
            await running;
            // "Sample" is the view model's id, and "window" is the second argument the command
            // passes with it.
            client.Verify(c => c.GetHelp("Sample", "window"), Times.Once);
        }

        [Fact]
        public async Task FuncDialogModelFollowsTheActivePresentationUntilFinalized()
        {
            // The whole add-in is started here, so the dialog model has a running add-in whose
            // active presentation it can follow.
            var ioc = NewContainer(new Mock<IClient>().Object);
            ioc.RegisterSingleton(new Mock<IMvxNavigationService>().Object);
            AddinStart.RegisterPresenterWithoutWindows(ioc);
            var powerPoint = new ApplicationClass();
            var first = powerPoint.Presentations.Add();
            var second = powerPoint.Presentations.Add();
            var addin = await AddinStart.StartAsync(powerPoint);
            var model = new SampleFuncDialogModel();

            // Initialising makes the model follow the active presentation. The last one added is
            // active, and closing it moves the model to the first. After FinalizeViewModel,
            // closing the first no longer changes the model, so it keeps its last value.
            await model.InitializeViewModel();
            Assert.Same(second, model.ActivePresentation);
            second.Close();
            Assert.Same(first, model.ActivePresentation);
            await model.FinalizeViewModel();
            first.Close();

            Assert.Same(first, model.ActivePresentation);
            // The started add-in is shut down before the test ends.
            addin.DisconnectFromHost();
        }

        [Fact]
        public void TaskPaneExTakesItsSavedSizeAndAlwaysADockSide()
        {
            NewContainer(new Mock<IClient>().Object);
            var settings = new PaneSettings();
            var attribute = new MetroMvxTaskPaneExPresentationAttribute { SettingsBase = settings, SettingsKey = nameof(PaneSettings.PaneUiSettings) };

            // An empty setting gives the defaults: width 300 and the right side.
            settings.PaneUiSettings = "";
            Assert.Equal(300, attribute.GetWidth());
            Assert.Equal(ADXPowerPointTaskPanePosition.Right, attribute.GetPosition());

            settings.PaneUiSettings = "{\"Width\":420,\"Height\":180,\"Position\":0}";
            Assert.Equal(420, attribute.GetWidth());
            Assert.Equal(180, attribute.GetHeight());
            // Width and height come straight from the saved JSON. A Position of 0 still gives
            // Right, and 1 gives Left.
            Assert.Equal(ADXPowerPointTaskPanePosition.Right, attribute.GetPosition());

            settings.PaneUiSettings = "{\"Width\":420,\"Height\":180,\"Position\":1}";
            Assert.Equal(ADXPowerPointTaskPanePosition.Left, attribute.GetPosition());
        }

        private sealed class SampleViewModel : MvxViewModel
        {
        }

        private sealed class SampleChildViewModel : MvxViewModel
        {
            public IMvxViewModel ParentViewModel { get; set; }
        }

        private sealed class SampleDialogViewModel : MetroDialogModel
        {
        }

        private sealed class SampleFuncDialogModel : MetroFuncDialogModel
        {
        }

        /// <summary>
        /// Values are stored through the settings base's indexer under the property name, and the
        /// default is the empty string used by the first case above.
        /// </summary>
        private sealed class PaneSettings : ApplicationSettingsBase
        {
            [UserScopedSetting]
            [DefaultSettingValue("")]
            public string PaneUiSettings
            {
                get => (string)this[nameof(PaneUiSettings)];
                set => this[nameof(PaneUiSettings)] = value;
            }
        }

        /// <summary>
        /// Keeps each call's level, message and exception in call order. The message delegate is
        /// evaluated at once, and a null delegate leaves a null message.
        /// </summary>
        private sealed class RecordingLog : IMvxLog
        {
            public List<(MvxLogLevel Level, string Message, Exception Exception)> Entries { get; } = new();

            public bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
            {
                Entries.Add((logLevel, messageFunc?.Invoke(), exception));
                return true;
            }
        }
    }
}
