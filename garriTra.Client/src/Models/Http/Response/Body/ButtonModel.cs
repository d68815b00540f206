/*
 * Immutable button state holding visibility, an enabled flag and content, with a subclass that
 * adds an action.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class ButtonModel: IButton
    {
        public ButtonModel(bool isVisible, bool isEnabled, string content)
        {
            IsVisible = isVisible;
            IsEnabled = isEnabled;
            Content = content;
        }

        public bool IsVisible { get; }
        public bool IsEnabled { get; }
        public string Content { get; }
    }

    public class ActionButtonModel : ButtonModel, IActionButton
    {
        /// <summary>
        /// Takes the concrete ActionModel so the JSON reader knows which type to build, then
        /// exposes it only as IAction.
        /// </summary>
        [JsonConstructor]
        public ActionButtonModel(bool isVisible, bool isEnabled, string content, ActionModel action)
            : base(isVisible, isEnabled, content)
        {
            Action = action;
        }

        public IAction Action { get; }
    }
}
