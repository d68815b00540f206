/*
 * Checks the add-in's global container and its two loggers. The container tests register, replace
 * and build small greeter types from the global container. The logger tests initialize a logger
 * with a display that records what it is shown, log under a message made unique by a new GUID, and
 * read the log file back to find that message. The last test resets the MvvmCross container and
 * checks that the logs settings page lists an error written through the theme's logger. All of
 * these tests touch static state, so the class joins the container collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DryIoc;
using garriTra.Core;
using garriTra.IoC;
using garriTra.Logger;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using MvvmCross.Base;
using MvvmCross.IoC;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests do not run in
    /// parallel with other container-collection tests that use the same global container and static
    /// loggers.
    /// </summary>
    [Collection("container")]
    public class LoggerTests
    {
        public interface IGreeter
        {
            string Greet();
        }

        /// <summary>
        /// Defaults to "world", so a Greeter built with a container-made Name greets "hello world".
        /// </summary>
        public class Name
        {
            public string Value { get; set; } = "world";
        }

        public class Greeter : IGreeter
        {
            private readonly Name name;

            public Greeter(Name name) => this.name = name;

            public string Greet() => "hello " + name.Value;
        }

        public class LoudGreeter : IGreeter
        {
            public string Greet() => "HELLO";
        }

        /// <summary>
        /// Takes a Name directly and also a Greeter that needs its own Name, so the helper test can
        /// see which of the two receives the supplied value.
        /// </summary>
        public class Page
        {
            public Page(Name owner, Greeter greeter)
            {
                Owner = owner;
                Greeter = greeter;
            }

            public Name Owner { get; }

            public Greeter Greeter { get; }
        }

        /// <summary>
        /// Implements both error display interfaces, so one instance can be given to either logger;
        /// both methods only record the exception for the asserts.
        /// </summary>
        private sealed class RecordingDisplay : IoC.IErrorDisplay, Logger.IErrorDisplay
        {
            public List<Exception> Shown { get; } = new List<Exception>();

            public void ShowErrorWindow(Exception exception) => Shown.Add(exception);

            public void ShowErrorDialog(Exception exception) => Shown.Add(exception);
        }

        /// <summary>
        /// Opens with read-write and delete sharing so the read does not fail while a logger still
        /// holds the log file open for writing.
        /// </summary>
        private static string ReadShared(string path)
        {
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void Global_container_injects_constructors_and_replaces_on_register_again()
        {
            var container = GlobalContainer.Instance;

            container.Register<IGreeter, Greeter>();
            Assert.Equal("hello world", container.Resolve<IGreeter>().Greet());

            // Registering a second implementation for the same interface replaces the first, so
            // the next resolve returns LoudGreeter.
            container.Register<IGreeter, LoudGreeter>();
            Assert.Equal("HELLO", container.Resolve<IGreeter>().Greet());
        }

        [Fact]
        public void Container_helper_hands_the_value_to_every_parameter_of_its_type()
        {
            var owner = new Name { Value = "owner" };

            // The supplied Name goes to Page's own parameter, but the Greeter is built with a Name
            // of its own, so it still greets "hello world".
            var page = GlobalContainer.Instance.New<Page, Name>(owner);

            Assert.Same(owner, page.Owner);
            Assert.Equal("hello world", page.Greeter.Greet());
        }

        [Fact]
        public void IoC_logger_writes_json_lines_to_addin_log_in_the_logs_folder()
        {
            var display = new RecordingDisplay();
            // The GUID tells this entry apart from entries left in the same log file by earlier
            // runs.
            var message = "ioc-" + Guid.NewGuid();
            var error = new InvalidOperationException("broken");

            IoC.Logger.Initialize(display);
            // The error also reaches the display: the assert below expects exactly this exception
            // and no other.
            IoC.Logger.Error(error, message, true);

            Assert.Equal(Path.Combine(ProductPaths.LogsFolder, "addin.log"), IoC.Logger.FileName);
            var text = ReadShared(IoC.Logger.FileName);
            // Entries are JSON with quoted "message" and "level" fields, so the exact text can be
            // searched for.
            Assert.Contains("\"message\": \"" + message + "\"", text);
            Assert.Contains("\"level\": \"Error\"", text);
            Assert.Same(error, Assert.Single(display.Shown));
        }

        [Fact]
        public void Log_writes_message_and_inner_exception_to_current_log_in_the_logs_folder()
        {
            var message = "log-" + Guid.NewGuid();

            Log.Initialize(new RecordingDisplay());
            Log.Error(new Exception("outer", new Exception("inner cause")), message, false);

            var text = ReadShared(Path.Combine(ProductPaths.LogsFolder, "current.log"));
            Assert.Contains("[Error]", text);
            // The message is followed on the next line by the inner exception's text, not the
            // outer one's, which matches what BuildExceptionInfo produces.
            Assert.Contains(message + Environment.NewLine + "System.Exception: inner cause", text);
        }

        [Fact]
        public void IoC_logger_writes_fatal_entries_to_addin_log()
        {
            var message = "ioc-fatal-" + Guid.NewGuid();

            IoC.Logger.Initialize(new RecordingDisplay());
            IoC.Logger.Fatal(new InvalidOperationException("broken"), message);

            var text = ReadShared(IoC.Logger.FileName);
            Assert.Contains("\"message\": \"" + message + "\"", text);
            Assert.Contains("\"level\": \"Fatal\"", text);
        }

        [Fact]
        public void Log_writes_fatal_entries_to_current_log()
        {
            var message = "log-fatal-" + Guid.NewGuid();

            Log.Initialize(new RecordingDisplay());
            Log.Fatal(new Exception("broken"), message);

            var text = ReadShared(Path.Combine(ProductPaths.LogsFolder, "current.log"));
            // A fatal entry puts its level tag on its own line, followed by the message.
            Assert.Contains("[Fatal]" + Environment.NewLine + message, text);
        }

        [Fact]
        public void Exception_info_is_the_message_and_the_first_inner_exception()
        {
            var inner = new ArgumentException("bad argument");

            // Concatenation uses ToString, which for an exception that was never thrown is its
            // type and message, e.g. "System.ArgumentException: bad argument". The inner exception
            // is used when there is one, the exception itself when there is none, and a null
            // exception leaves only the message.
            Assert.Equal("m" + Environment.NewLine + inner, new Exception("outer", inner).BuildExceptionInfo("m"));
            Assert.Equal("m" + Environment.NewLine + new Exception("alone"), new Exception("alone").BuildExceptionInfo("m"));
            Assert.Equal("m", ((Exception)null).BuildExceptionInfo("m"));
        }

        [Fact]
        public async System.Threading.Tasks.Task The_logs_page_selects_the_error_lines_the_add_in_logger_writes()
        {
            // Clears the MvvmCross singletons and starts a fresh IoC provider so registrations
            // from other tests do not carry over. The dispatcher and the two mocked dialog
            // coordinators are registered before the page is built.
            MvxSingleton.ClearAllSingletons();
            var ioc = MvxIoCProvider.Initialize();
            ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxMainThreadAsyncDispatcher());
            ioc.RegisterSingleton(new Moq.Mock<MahApps.Metro.Controls.Dialogs.IDialogCoordinator>().Object);
            ioc.RegisterSingleton(new Moq.Mock<garriTra.Themes.Core.Controls.DialogWindows.IDialogWindowCoordinator>().Object);
            var message = "logs-page-" + Guid.NewGuid();
            // The error is written before the page exists, so the page can only find it in the
            // entries it loads.
            garriTra.Themes.Extensions.Mvx.Core.MetroMvxLogger.Logger.LogError(message);

            var page = new garriTra.ViewModels.Settings.LogsSettingsViewModel(NullLogger.Instance);
            await page.InitializeViewModel();
            // The page sets its selection asynchronously. This loop polls up to 100 times at 50
            // ms, about five seconds in all, and stops as soon as a log is selected.
            for (var i = 0; i < 100 && page.SelectedLog == null; i++)
                await System.Threading.Tasks.Task.Delay(50);

            Assert.Contains(page.Logs, log => log.Message == message && log.Level == "ERROR");
            // SelectedLog can still be null if the wait ran out, hence the null-conditional.
            Assert.Equal("ERROR", page.SelectedLog?.Level);
        }
    }
}
