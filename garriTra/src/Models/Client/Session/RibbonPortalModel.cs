using System.Collections.Generic;

namespace garriTra.Models.Client.Session;

/// <summary>
/// The account menu from the server: Action is the menu's own button (or the login button when
/// there are no rows), Rows are the menu items.
/// </summary>
public record RibbonPortalModel(RibbonButton Action, IEnumerable<RibbonButton> Rows);
