/*
 * Immutable action read from JSON, holding a kind, an optional dialog and untyped data.
 */
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public class ActionModel : IAction
    {
        private readonly ActionKind _type;
        private readonly IDialog _dialog;
        private readonly object _data;

        /// <summary>
        /// The dialog parameter is the concrete DialogModel so Json.NET can build it for the
        /// interface-typed property.
        /// </summary>
        [JsonConstructor]
        public ActionModel(ActionKind type, DialogModel dialog, object data)
        {
            _type = type;
            _dialog = dialog;
            _data = data;
        }

        public ActionKind Type => _type;

        public IDialog Dialog => _dialog;

        public object Data => _data;
    }
}
