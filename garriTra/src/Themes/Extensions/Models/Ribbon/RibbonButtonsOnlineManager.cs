/*
 * Serves the ribbon callbacks for a fixed set of buttons whose content comes from a refreshed list
 * of RibbonButton items. HandleRefresh rebuilds _controlMap from that list, and every getter,
 * visibility check and action then looks up the clicked control's id in that map. HandleInvalidate
 * asks the ribbon to re-query each mapped id and each extra id, so it should run after a refresh
 * for new content to show.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Microsoft.Office.Core;
using garriTra.Models.Client.Session;
using AddinExpress.MSO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using garriTra.Models.Client;
using garriTra.Models;
using System.Media;
using IRibbonControl = Microsoft.Office.Core.IRibbonControl;
using IRibbonUI = AddinExpress.MSO.IRibbonUI;
namespace garriTra.Themes.Extensions.Models.Ribbon
{
    public record RibbonButtonsOnlineManager : RibbonButtonOnlineManagerBase<List<RibbonButton>>
    {
        /// <summary>
        /// True only when more than one button is configured; then ids get a 1-based suffix,
        /// otherwise the bare prefix is the only id.
        /// </summary>
        private readonly bool _hasNumberedControls;
        private readonly string _controlIdPrefix;
        /// <summary>
        /// Ids of controls outside the numbered set that must also be invalidated; empty when none
        /// are given.
        /// </summary>
        private readonly List<string> _miscControlIds;
        /// <summary>
        /// Runs after each refresh with the new list; a no-op when none is supplied.
        /// </summary>
        private readonly Func<List<RibbonButton>, Task> _miscRefresh;
        private readonly int _ribbonButtonsCount;

        /// <summary>
        /// Holds one entry per generated control id, and a null value marks an id with no data
        /// behind it.
        /// </summary>
        private Dictionary<string, RibbonButton> _controlMap = new Dictionary<string, RibbonButton>();

        public RibbonButtonsOnlineManager(string uri, string controlIdPrefix, int ribbonButtonsCount = 1,
            IEnumerable<string> miscControlIds = null, Func<List<RibbonButton>, Task> miscRefresh = null
        ) : base(uri)
        {
            _controlIdPrefix = controlIdPrefix;
            _ribbonButtonsCount = ribbonButtonsCount;
            _hasNumberedControls = _ribbonButtonsCount > 1;
            _miscControlIds = miscControlIds?.ToList() ?? new List<string>();
            _miscRefresh = miscRefresh ?? (_ => Task.CompletedTask);
        }

        public override Bitmap GetImage(IRibbonControl control)
        {
            var id = control.Id;
            // An unknown id and an id whose entry is null both yield null.
            if (!_controlMap.TryGetValue(id, out var location))
            {
                return default;
            }

            return location?.Image;
        }

        public override string GetLabel(IRibbonControl control)
        {
            var id = control.Id;
            if (!_controlMap.TryGetValue(id, out var location))
            {
                return default;
            }

            return location?.Name.En;
        }

        public override string GetScreenTip(IRibbonControl control)
        {
            var id = control.Id;
            if (!_controlMap.TryGetValue(id, out var location))
            {
                return default;
            }

            return location?.Description;
        }

        public override string GetDescription(IRibbonControl control)
        {
            var id = control.Id;
            if (!_controlMap.TryGetValue(id, out var location))
            {
                return default;
            }

            // The description callback returns the button's Category.
            return location?.Category;
        }

        public override string GetSuperTip(IRibbonControl control)
        {
            var id = control.Id;
            if (!_controlMap.TryGetValue(id, out var location))
            {
                return default;
            }

            return location?.SuperTip;
        }

        public override bool GetVisible(IRibbonControl control)
        {
            var id = control.Id;
            // A control shows only when its id is mapped to a non-null button, so surplus ids stay
            // hidden.
            return _controlMap.TryGetValue(id, out var location) && location != null;
        }

        protected override void HandleInvalidate(IRibbonUI ribbon)
        {
            foreach (var id in _controlMap.Keys)
            {
                ribbon.InvalidateControl(id);
            }

            foreach (var id in _miscControlIds)
            {
                ribbon.InvalidateControl(id);
            }
        }

        public async Task ExecuteRibbonControl(string id)
        {
            // Matches on the button's own Id, ignoring case, not on the control id; a null or
            // empty id takes the first value enumerated, and if that entry is null nothing runs.
            var control = _controlMap.Values.FirstOrDefault(button => string.IsNullOrEmpty(id) || button?.Id?.Equals(id, StringComparison.OrdinalIgnoreCase) == true);
            if (control is not null)
            {
                await HandleAction(control.Token);
            }
        }

        public override async Task OnAction(IRibbonControl control)
        {
            string id = control.Id;
            await OnAction(id);
        }

        public override async Task OnAction(string controlId)
        {
            // Uses the dictionary's default comparer, so the control id must match exactly,
            // including case.
            if (_controlMap.TryGetValue(controlId, out var location) && location != null)
            {
                await HandleAction(location.Token);
            }
        }

        /// <summary>
        /// The i-th button of the data goes to the i-th control id; ids beyond the data get no
        /// button and are hidden.
        /// </summary>
        protected override async Task HandleRefresh(List<RibbonButton> data)
        {
            // A new dictionary is filled and then swapped in, so the map being read is never
            // changed in place.
            var controlMap = new Dictionary<string, RibbonButton>();
            for (var i = 0; i < _ribbonButtonsCount; i++)
            {
                // With prefix "Btn" and count 3, a two-item list gives Btn1 and Btn2 their buttons
                // and maps Btn3 to null; a count of zero or less leaves the map empty.
                controlMap[GetControlId(i)] = data?.ElementAtOrDefault(i);
            }

            _controlMap = controlMap;
            // A null list is passed on as an empty list.
            await _miscRefresh(data ?? new List<RibbonButton>());
        }

        private string GetControlId(int i)
        {
            return $"{_controlIdPrefix}{(_hasNumberedControls ? (i + 1).ToString() : "")}";
        }
    }
}
