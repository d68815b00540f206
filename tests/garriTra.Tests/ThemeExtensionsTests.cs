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
            Assert.Equal(valid, RegexHelper.Check(text));
        }

        [Fact]
        public void SlideRangeExpressionGivesRangesThenSingleNumbers()
        {
            Assert.Equal(new[] { 3, 4, 5, 1 }, RegexHelper.GetSlideRangeFromExpression("1,3-5").ToArray());
            Assert.Equal(new[] { 3, 4, 5 }, RegexHelper.GetSlideRangeFromExpression("5-3").ToArray());
            Assert.Empty(RegexHelper.GetSlideRangeFromExpression("1,,2"));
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
