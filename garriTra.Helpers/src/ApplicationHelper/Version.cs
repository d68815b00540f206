using System;

using Microsoft.Office.Interop.PowerPoint;


namespace garriTra.Helpers.ApplicationHelper
{
    /// <summary>
    /// Ordering by number puts PowerPointWps between 2003 and 2007, and 13 is unused. Unkown is
    /// zero, so it is the default value.
    /// </summary>
    public enum Version
    {
        /// <summary>  未知  </summary>
        Unkown = 0,
        /// <summary> PowerPoint 2003 </summary>
        PowerPoint2003 = 10,
        /// <summary> WPS 演示 </summary>
        PowerPointWps = 11,
        /// <summary> PowerPoint 2007 </summary>
        PowerPoint2007 = 12,
        /// <summary> PowerPoint 2010 </summary>
        PowerPoint2010 = 14,
        /// <summary> PowerPoint 2013 </summary>
        PowerPoint2013 = 15,
        /// <summary> PowerPoint 2016 </summary>
        PowerPoint2016 = 16
    };
}
