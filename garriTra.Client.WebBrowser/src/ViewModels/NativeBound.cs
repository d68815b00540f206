using System;
using System.Windows;
using garriTra.Models.Event;

namespace garriTra.Client.WebBrowser.ViewModels
{
    /// <summary>
    /// This object will be injected into the web view.
    /// So you can trigger the method in the web page.
    /// And you can call the methods in the web view.
    /// </summary>
    public class NativeBound
    {
        /// <summary>
        /// Occurs when [size changed].
        /// </summary>
        public event EventHandler<EventArgs<Size>>? SizeChanged;

        /// <summary>
        /// The message received event.
        /// </summary>
        public event EventHandler<EventArgs<string>>? MessageReceived;

        /// <summary>
        /// Sets the size.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void SetSize(double width, double height)
        {
            // Width and height are passed through unchecked, so zero or negative values reach
            // subscribers as they are.
            SizeChanged?.Invoke(this, new EventArgs<Size>(new Size(width, height)));
        }

        /// <summary>
        /// Pushes the message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void PushMessage(string message)
        {
            // Null or blank messages are raised as they are. The subscriber is responsible for
            // filtering them.
            MessageReceived?.Invoke(this, new EventArgs<string>(message));
        }
    }
}
