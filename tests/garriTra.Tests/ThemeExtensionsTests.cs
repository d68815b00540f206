using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Theme.Extensions.Helpers;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The plain jobs of garriTra.Theme.Extensions (064): the slide-range expression and the view
    /// model helper's error handling.
    /// </summary>
    public class ThemeExtensionsTests
    {
        // RegexHelper is internal; it is reached through reflection (Mono cannot read the part's
        // assembly attributes, which name WPF's ThemeInfo, to grant access to internals).
        private static readonly Type RegexHelper =
            typeof(MetroMvxViewModelHelper).Assembly.GetType("garriTra.Theme.Extensions.Helpers.RegexHelper", true);

        private static bool Check(string text) =>
            (bool)RegexHelper.GetMethod("Check").Invoke(null, new object[] { text });

        private static int[] GetSlideRange(string text) =>
            ((IEnumerable<int>)RegexHelper.GetMethod("GetSlideRangeFromExpression").Invoke(null, new object[] { text })).ToArray();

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
            Assert.Equal(new[] { 3, 4, 5, 1 }, GetSlideRange("1,3-5"));
            Assert.Equal(new[] { 3, 4, 5 }, GetSlideRange("5-3"));
            Assert.Empty(GetSlideRange("1,,2"));
        }

        [Fact]
        public void ViewModelIdDropsTheViewModelSuffix()
        {
            Assert.Equal("Sample", new SampleViewModel().GetId());
        }

        [Fact]
        public async Task TryLogsAndSwallowsTheFailure()
        {
            MvxSingleton.ClearAllSingletons();
            var ioc = MvxIoCProvider.Initialize();
            var log = new RecordingLog();
            ioc.RegisterSingleton<IMvxLog>(log);
            var failure = new InvalidOperationException("boom");

            await MetroMvxViewModelHelper.Try(null, () => Task.FromException(failure), "fail to apply");

            var entry = Assert.Single(log.Entries);
            Assert.Equal(MvxLogLevel.Fatal, entry.Level);
            Assert.Equal("fail to apply", entry.Message);
            Assert.Same(failure, entry.Exception);
        }

        private sealed class SampleViewModel : MvxViewModel
        {
        }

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
