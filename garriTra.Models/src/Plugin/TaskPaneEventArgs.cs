/*
 * Carries the data for opening a view in a task pane: a target document window and task pane
 * settings, on top of the view type, view model type and modal flag held by the base. The two
 * constructors mirror the base class, taking either Type objects or type names. When window or
 * settings are omitted they stay null; a null settings value is not replaced with
 * TaskPaneSettings.Default.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Models.Plugin
{
    /// <summary>
    /// Provides data for opening a view in a task pane.
    /// </summary>
    public class TaskPaneEventArgs : ViewEventArgs
    {
        private readonly DocumentWindow window;

        private readonly TaskPaneSettings taskPaneSettings;

        public TaskPaneEventArgs(
            Type viewType,
            Type viewModelType = null,
            bool modal = true,
            DocumentWindow window = null,
            TaskPaneSettings taskPaneSettings = null) : base(viewType, viewModelType, modal)
        {
            this.window = window;
            this.taskPaneSettings = taskPaneSettings;
        }

        /// <summary>
        /// The name strings go to the base class, which resolves them to types.
        /// </summary>
        public TaskPaneEventArgs(
            string viewType,
            string viewModelType = null,
            bool modal = true, 
            DocumentWindow window = null,
            TaskPaneSettings taskPaneSettings = null) : base(viewType, viewModelType, modal)
        {
            this.window = window;
            this.taskPaneSettings = taskPaneSettings;
        }

        public DocumentWindow Window
        {
            get { return window; }
        }

        public TaskPaneSettings Settings
        {
            get { return taskPaneSettings; }
        }
    }
}
